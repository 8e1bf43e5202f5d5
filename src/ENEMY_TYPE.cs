/// <summary>
/// The chapters as indexes into GameStatus.chapterCount (see Shop.Awake).
/// </summary>
public enum ENEMY_TYPE
{
    CHAPTER_1 = 0,
    CHAPTER_2 = 1,
    CHAPTER_3 = 2,
    CHAPTER_4 = 3
}
