/*
 * Stands in for the Unity engine's scene loading (UnityEngine.SceneManagement): the scene is built
 * by the builder that the host registered under its name, at the end of the frame.
 */
namespace UnityEngine.SceneManagement {

	public static class SceneManager {
		public static void LoadScene(string sceneName) {
			Host.loading = sceneName;
		}
	}
}
