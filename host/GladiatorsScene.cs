// Placeholder: the scene helper that owns this file replaces it with the scene and prefab setup.
public static class GladiatorsScene { public static void Register() { } }
