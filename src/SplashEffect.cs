/*
 * A particle emitter with a fixed pool. Awake instantiates maxParticles copies of particleObject
 * as children and wraps each in a Particle, which computes its own position from a spawn point,
 * velocity and acceleration. Unity never calls the lowercase update(deltaTime), so other code must
 * call it each frame. It emits on a timer, or all at once for explosions, and then moves every
 * particle. Enabled effects register in the static splashEffectList. Dying particles report back
 * through countDeadParticle. In live-once mode, once enough particles have died the effect stops
 * and releaseIfFinished hands the object to ObjectPooler.Destroy.
 */
using UnityEngine;
using System.Collections.Generic;

public class SplashEffect : MonoBehaviour {
    /// <summary>
    /// Holds each currently enabled effect; entries are added in enable and removed in OnDisable.
    /// </summary>
    public static List<SplashEffect> splashEffectList = new List<SplashEffect>();
    public GameObject particleObject;
    public Sprite effectSprite1;
    public Sprite effectSprite2;
    public Vector2 velocity;
    public Vector2 acceleration;
    /// <summary>
    /// Half-extent of the spawn box: each particle starts at a random offset within [-size, size]
    /// around this transform, plus positionAdder.
    /// </summary>
    public Vector2 size;
    public Vector2 positionAdder;

    public float angularSpeed;
    /// <summary>
    /// Lifespan in seconds, copied into each particle. It applies only when alphaEffect is off,
    /// because fading particles die when their alpha reaches zero instead.
    /// </summary>
    public float timeToLive;
    /// <summary>
    /// Pool size read by Awake. setLiveOnce later overwrites it with the created count, and
    /// OnDisable restores it from the pool's length.
    /// </summary>
    public int maxParticles;
    private float lifeTime = 0;

    /// <summary>
    /// Seconds between emissions for non-explosion effects, one particle per interval.
    /// </summary>
    public float generationTime;
    public bool smokeEffect;
    public bool alphaEffect;
    public bool liveOnce;
    private bool isLiveOnce;
    public bool isExplosion;
    public float explosionMagnitude;
    private bool stop;
    private int particleDestroyedCount;
    private int particleCreatedCount;
    /// <summary>
    /// Tens digit of the animator's smokeId, which is colorOfSmoke*10 plus 1 to 3; for example, 2
    /// gives 21, 22 or 23.
    /// </summary>
    public int colorOfSmoke;

    public bool multiDirectionalX = true;
    public bool multiDirectionalY = true;
    Transform parentTransform;
    Transform currentTransform;
    bool hasParent;
    public bool hasSortingLayer;
    SortingLayer sortingLayer;
    public int sortingOrder;
    List<Particle> particleList=new List<Particle>();

    public bool isSprite=true;
    private int xScale = 1;
    public string LAYER_NAME = "Default";
    void Awake () {
        currentTransform = transform;
        xScale= (int) currentTransform.localScale.x;
        lifeTime = 0;
        // Runtime copy of the inspector flag, so that setLiveOnce can change it without losing the
        // configured value.
        isLiveOnce = liveOnce;
        // Each pooled particle is parented to this transform at unit scale and left inactive until
        // emitted.
        for (int i=0;i<maxParticles;i++) {
            GameObject particleGameObject= Instantiate(particleObject);
            particleGameObject.SetActive(false);

            Transform particleTransform = particleGameObject.GetComponent<Transform>();
            rePosition(particleTransform, currentTransform);
            Particle aParticle = new Particle(this, particleTransform, currentTransform);
            particleList.Add(aParticle);
            particleTransform.position =aParticle.getInitialPosition();
           
            if (isSprite) { 
                Sprite sprite1=null;                
                // Integer Range(1, 10) yields 1 to 9, so effectSprite1 is picked for 6 to 9 (4 in
                // 9) and effectSprite2 otherwise (5 in 9).
                if (Random.Range(1, 10) > 5) {
                    sprite1 = effectSprite1;
                } else {
                    sprite1 = effectSprite2;
                }
                if (hasSortingLayer) {
                    particleTransform.GetComponent<SpriteRenderer>().sortingLayerName = LAYER_NAME;
                    particleTransform.GetComponent<SpriteRenderer>().sortingOrder = sortingOrder; 
                }
                
                
                particleTransform.GetComponent<SpriteRenderer>().sprite = sprite1;                                                            
                
            } else {
                aParticle.setAnimator(particleGameObject.GetComponent<Animator>());
            }            
        }
    }

    /// <summary>
    /// Each Particle copies velocity and acceleration in initiate, so this mirrors only particles
    /// launched afterwards; particles already in flight keep their direction.
    /// </summary>
    public void switchDirectionX() {
        acceleration = switchX(acceleration);
        velocity = switchX(velocity);
    }

    private Vector2 switchX(Vector2 vector) {
        return new Vector2(vector.x * -1, vector.y);
    }

    void OnEnable() {
        enable();        
    }

    /// <summary>
    /// Clears the counters and re-arms every particle as hidden and free before registering.
    /// OnEnable calls this, so each enable restarts emission from zero.
    /// </summary>
    public void enable() {
        lifeTime = 0;
        stop = false;
        currentTransform = GetComponent<Transform>();
        particleDestroyedCount = 0;
        particleCreatedCount = 0;
        foreach (Particle particle in particleList) {
            particle.reinitiate();
        }
        splashEffectList.Add(this);
    }

    void OnDisable() {
        // Restores the inspector's liveOnce and particle cap (Awake built one particle per unit of
        // it), undoing any setLiveOnce call made while active.
        isLiveOnce = liveOnce;
        maxParticles = particleList.Count;
        hasParent = false;
        parentTransform = null;
        foreach (Particle particle in particleList) {
            particle.deActivate();
        }
        stop = false;
        splashEffectList.Remove(this);
    }

    /// <summary>
    /// Order: completion is checked first, then the emitter follows the parent if one was set, then
    /// it emits and moves particles.
    /// </summary>
    public void update(float deltaTime) {        
        releaseIfFinished();
        if (hasParent) {
            // Only the emitter follows the parent. Emitted particles are placed each frame from
            // their own world-space start point, so they trail behind rather than being dragged
            // along.
            currentTransform.position=parentTransform.position;
        }        
        updateParticle(deltaTime);
    }

    void rePosition(Transform childTransform ,Transform parentTransform) {
        childTransform.SetParent(parentTransform);
        childTransform.position = parentTransform.position;
        childTransform.localScale = new Vector3(1, 1, 1);
        childTransform.SetParent(parentTransform);
    }

    /// <summary>
    /// Snaps this effect onto its hierarchy parent once, unlike setParent, which follows a given
    /// transform on every update.
    /// </summary>
    public void center() {
        GetComponent<Transform>().position = GetComponent<Transform>().parent.position;
    }

    public void setParent(Transform parentTransform) {
        this.parentTransform = parentTransform;
        hasParent = true;
    }

    /// <summary>
    /// With generationTime 0.1 at 60 fps (about 0.0167s per frame), a particle is emitted every
    /// sixth frame. Leftover time is discarded when lifeTime resets, so a frame longer than
    /// generationTime still emits only one particle.
    /// </summary>
    void updateParticle(float deltaTime) {
        lifeTime += deltaTime;       
        if (!isExplosion) {
            if (lifeTime >= generationTime) {
                addNewParticle();
                lifeTime = 0;
            }
        } else {
            // While fewer than maxParticles have been created, this tries to launch maxParticles
            // at once; makeParticle fails without effect when no particle is free.
            if (particleCreatedCount < maxParticles) {
                for (int i = 0; i < maxParticles; i++) {
                    addNewParticle();
                }
            }
        }
        for (int i=0;i<particleList.Count;i++) {
            particleList[i].updatePosition(deltaTime);            
        }        
    }

    void addNewParticle() {
        if (stop)
            return;
        // A creation is counted only when a free particle was found.
        if (makeParticle())
            particleCreatedCount++;

    }

    /// <summary>
    /// Called by a particle as it dies: keeps the created count at the live count (a particle shown
    /// again at once, outside live-once mode, stays counted) and, once enough have died in
    /// live-once mode, stops emitting.
    /// </summary>
    public void countDeadParticle() {
        particleDestroyedCount++;
        if (isLiveOnce)
            particleCreatedCount--;
        if (isLiveOnce && particleDestroyedCount >= maxParticles)
            stop = true;
    }

    /// <summary>
    /// Only particles not launched since the last enable qualify. A dying particle keeps isActive
    /// and either relaunches itself through reset or stays dead, so after maxParticles launches
    /// this finds nothing.
    /// </summary>
    bool makeParticle() {
        for (int i=0;i<particleList.Count;i++) {
            Particle particle = particleList[i];
            if (particle.activate()) 
                return true;            
        }
        return false;
    }

    /// <summary>
    /// Switches to finishing mode. The cap becomes the number already created, so the effect stops
    /// after that many more deaths; for example, with 12 created it stops on the 12th. Dying
    /// particles also stop relaunching, because Particle.reset returns early. With no
    /// particleObject, the object goes straight to ObjectPooler.Destroy.
    /// </summary>
    public void setLiveOnce() {
        if (particleObject == null) {
            ObjectPooler.Destroy(gameObject);
            return;
        }
        maxParticles = particleCreatedCount;        
        particleDestroyedCount = 0;
        isLiveOnce = true;
    }

    public bool getLiveOnce() {
        return isLiveOnce;
    }

    /// <summary>
    /// True only while emitting normally; false once stopped or in live-once mode.
    /// </summary>
    public bool isActive() {
        if (!stop && !isLiveOnce) {
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Only the stopped, live-once case releases the object; in every other case this returns
    /// without effect.
    /// </summary>
    public void releaseIfFinished() {
        if (stop) {
            if(isLiveOnce) {
                ObjectPooler.Destroy(gameObject);
            }            
            return;
        }
    }
}

/// <summary>
/// A single pooled particle. Its position is computed directly from elapsed time rather than built
/// up step by step, and on death it relaunches itself unless the owning effect is in live-once
/// mode.
/// </summary>
public class Particle{
    float timeToLive;
    Vector2 initialPosition;
    Vector2 acceleration;
    Vector2 velocity;
    float angularSpeed;
    Transform particleTransform;
    bool isActive;
    /// <summary>
    /// Random offset within the spawn box, rolled in initiate.
    /// </summary>
    float xBound;
    float yBound;
    float explosionMag;
    SpriteRenderer spriteRenderer;
    bool smoke;
    bool alpha;
    bool multiDirectionalX;
    bool multiDirectionalY;
    SplashEffect splashEffect;
    public GameObject particleObject;
    bool isExplosion;
    /// <summary>
    /// Floor height for bouncing, randomised between -0.70 and -0.60.
    /// </summary>
    float bottomPosition;
    /// <summary>
    /// Cleared by reinitiate (from SplashEffect.enable) and by reset. activate leaves it alone, so
    /// a launched particle moves only if enable has run.
    /// </summary>
    bool dead = true;
    public bool bounce=true;
    float currentAlpha=1;
    /// <summary>
    /// Time since the last launch or bounce; this drives the position.
    /// </summary>
    float timePassed;
    /// <summary>
    /// Time since launch. Bounces do not reset it, so it drives lifetime and fading.
    /// </summary>
    float alphaTimePassed;
    Transform currentTransform;
    Animator animator;
    /// <summary>
    /// Settings are copied once. Angular speed is drawn in [-angularSpeed, angularSpeed] here and
    /// kept across relaunches.
    /// </summary>
    public Particle(SplashEffect splashEffect, Transform particleTransform,Transform currentTransform) {
        this.currentTransform = currentTransform;
        this.splashEffect = splashEffect;
        this.particleTransform = particleTransform;
        this.particleObject = particleTransform.gameObject;
        this.timeToLive = splashEffect.timeToLive;
        this.acceleration = splashEffect.acceleration;
        this.angularSpeed = Random.Range(-splashEffect.angularSpeed, splashEffect.angularSpeed);
        this.smoke = splashEffect.smokeEffect;
        this.alpha = splashEffect.alphaEffect;
        this.multiDirectionalX = splashEffect.multiDirectionalX;
        this.multiDirectionalY = splashEffect.multiDirectionalY;
        this.isExplosion = splashEffect.isExplosion;
        this.explosionMag = splashEffect.explosionMagnitude;
        this.spriteRenderer = particleTransform.gameObject.GetComponent<SpriteRenderer>();
        initiate();
    }

    public float getLifeTime() {
        return timePassed;
    }

    /// <summary>
    /// Rolls a fresh spawn point, velocity and floor for each launch. Outside explosion mode, each
    /// axis marked multi-directional is drawn in [-v, v] and any other axis uses v unchanged.
    /// Explosions use a random direction at explosionMag; for example, magnitude 2 at angle π/2
    /// gives (0, 2).
    /// </summary>
    public void initiate() {
        acceleration = splashEffect.acceleration;
        float xB = splashEffect.size.x;
        float yB = splashEffect.size.y;
        xBound = Random.Range(-xB, xB);
        yBound = Random.Range(-yB, yB);
        initialPosition = new Vector2(currentTransform.position.x+ xBound + splashEffect.positionAdder.x, currentTransform.position.y + yBound + splashEffect.positionAdder.y);
        float vX = splashEffect.velocity.x;
        float vY = splashEffect.velocity.y;
        if (!isExplosion) {
            if (multiDirectionalX) {
                vX = Random.Range(-vX, vX);
            }
            if (multiDirectionalY) {
                vY = Random.Range(-vY, vY);
            }
        }else {
            float angle = Random.Range(0, 2 * Mathf.PI);
            vX = explosionMag *Mathf.Cos(angle);
            vY = explosionMag *Mathf.Sin(angle);
        }        
        velocity = new Vector2(vX, vY);
        if (bounce) {
            bottomPosition = Random.Range(-.05f, .05f) -.65f;
        }
        // Resets the colour to opaque white, clearing any smoke tint or fade from a previous life.
        spriteRenderer.color = new Color(1, 1, 1, 1);
        timePassed = 0;
        alphaTimePassed = 0;
    }

    /// <summary>
    /// Leaves the particle hidden and free but marked alive, ready for activate to launch it.
    /// </summary>
    public void reinitiate() {
        getGameObject().SetActive(false);
        deActivate();
        dead = false;
        initiate();
    }

    /// <summary>
    /// In live-once mode this returns null and the particle stays dead. Otherwise it relaunches at
    /// once, with a new smoke animation id if an Animator is set.
    /// </summary>
    public Transform reset() {
        if (splashEffect.getLiveOnce()) {
            return null;
        }
        initiate();
        dead = false;
        // Moves the particle to its new start point before it is shown again.
        updatePosition(0);
        particleObject.SetActive(true);
        if (animator != null) {
            int id = splashEffect.colorOfSmoke * 10 +Random.Range(1,4);
            animator.SetInteger("smokeId", id);
        }
        return particleTransform;
    }

    public void updatePosition(float deltaTime) {
        // A particle left dead in live-once mode stays active (so it is not reused) but no longer
        // moves or dies again.
        if (!isActive || dead)
            return;
        timePassed +=deltaTime;
        alphaTimePassed += deltaTime;

        if (!alpha && alphaTimePassed >= timeToLive) {
            kill();
            return;
        }
        
        float timeSquare = timePassed * timePassed;
        // Horizontal travel is damped by 2^-(t²). With vx = 1, the term is 0.5 at t = 1 and 2/16 =
        // 0.125 at t = 2, so horizontal drift fades back toward the start apart from the
        // acceleration.x term. Vertical motion is y0 + vy·t − ay·t²/2, so a positive
        // acceleration.y pulls downward.
        particleTransform.position = new Vector2(initialPosition.x + velocity.x * timePassed*(1/Mathf.Pow(2,timeSquare)) - acceleration.x * timeSquare * 0.5f , 
                                                initialPosition.y + timePassed*velocity.y - acceleration.y * timeSquare * 0.5f);
        // Rotate is cumulative, so each frame adds angularSpeed·timePassed degrees and the spin
        // quickens with time since the last bounce.
        particleTransform.Rotate(0,0, angularSpeed * timePassed);
        if (bounce) {
            if (particleTransform.position.y <= bottomPosition) {
                // The bounce reverses the speed at the floor at a quarter of it, then the time
                // restarts from there.
                velocity = new Vector2(velocity.x * timePassed*(1/Mathf.Pow(2,timeSquare)) - acceleration.x * timePassed,
                             -(velocity.y - acceleration.y * timePassed)/4);
                timePassed = 0;
                initialPosition.x = particleTransform.position.x;
                // The restart point sits 0.001 above the floor, so the <= floor test is not
                // already met there.
                initialPosition.y = bottomPosition+0.001f;
                particleTransform.position = new Vector2(initialPosition.x, initialPosition.y);
            }
        }

        if (alpha || smoke) {
            Color thisColor = spriteRenderer.color;
            if (smoke) {
                // Smoke darkens with age as RGB = 1.5 − 2.5t: 1.0 at 0.2s, 0.5 at 0.4s and 0 at
                // 0.6s. A colour built this way has alpha 1, so any fade is applied after it.
                thisColor = new Color(1.5f - 2.5f * alphaTimePassed, 1.5f - 2.5f * alphaTimePassed, 1.5f - 2.5f * alphaTimePassed);
            }
            if (alpha) {
                // Alpha = 2 − 3t². It stays above 1 until about 0.58s and reaches 0 at about
                // 0.82s, when the particle is killed.
                currentAlpha =2- 3f * alphaTimePassed * alphaTimePassed;
                thisColor.a = currentAlpha;
            }
            spriteRenderer.color = thisColor;

            // With smoke alone, currentAlpha is never lowered here, so smoke-only particles die by
            // timeToLive instead.
            if (currentAlpha <= 0) {
                kill();
            }
        }

    }

    /// <summary>
    /// The particle is hidden and marked dead first. reset may then relaunch it, and only after
    /// that is the death reported to the effect.
    /// </summary>
    void kill() {
        particleObject.SetActive(false);
        dead = true;
        reset();
        splashEffect.countDeadParticle();
    }

    public void setAnimator(Animator animator) {
        this.animator = animator;
    }

    public GameObject getGameObject() {
        return particleTransform.gameObject;
    }

    public Vector2 getInitialPosition() {
        return initialPosition;
    }
    
    /// <summary>
    /// Succeeds only for a particle not launched since the last enable or disable; false tells
    /// makeParticle to try the next one. The smoke id is set only once the Animator is initialised.
    /// </summary>
    public bool activate() {
        if (isActive == false) {
            initiate();
            isActive = true;
            particleObject.SetActive(true);
            if (animator != null) {
                int id = splashEffect.colorOfSmoke * 10 + Random.Range(1, 4);
                if(animator.isInitialized)
                    animator.SetInteger("smokeId", id);
            }
            return true;            
        }
        return false;
    }

    /// <summary>
    /// Frees the particle and marks it dead without hiding its GameObject; reinitiate hides it
    /// separately.
    /// </summary>
    public void deActivate() {
        isActive = false;
        dead = true;
    }
}
