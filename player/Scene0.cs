/*
 * Builds scene 0 in code as root objects: MainManager and SoundManager, each carrying its
 * component, five cameras sharing orthographicSize 16 (the two SubPers ones at x 100), and an
 * empty Container.
 */
using UnityEngine;

// シーン0（Unity のシーンファイルの代わり）：MainManager、SoundManager、カメラ、Container
public static class Scene0
{
	public static void Build ()
	{
		new GameObject("MainManager").AddComponent<MainManager>();
		new GameObject("SoundManager").AddComponent<SoundManager>();
		// 正射影カメラ（ゴンドラの範囲 y -16～-8 が1920ピクセルの画面に合う大きさ）
		AddCamera("Main Camera", new Vector3(0f, 0f, -10f));
		AddCamera("SubOrth Camera", new Vector3(0f, 0f, -10f));
		AddCamera("SubOrth2 Camera", new Vector3(0f, 0f, -10f));
		// レーンを見るカメラ（Conveyor はメンバーを x 100 に置く）
		AddCamera("SubPers Camera", new Vector3(100f, 0f, -10f));
		AddCamera("SubPers2 Camera", new Vector3(100f, 0f, -10f));
		new GameObject("Container");
	}

	private static void AddCamera (string name, Vector3 position)
	{
		GameObject obj = new GameObject(name);
		obj.transform.position = position;
		obj.AddComponent<Camera>().orthographicSize = 16f;
	}
}
