// The game scene: the world (GameScene.World.cs), then the UI (GameScene.Ui.cs), then blanks for art and unseen widgets.
using System.Collections.Generic;
using UnityEngine;

public static partial class GameScene
{
	public static void Build()
	{
		List<Transform> kept = Roots();
		BuildWorld();
		BuildUi();
		foreach (Transform root in Roots())
		{
			if (!kept.Contains(root))
			{
				SceneTools.FillBlanks(root.gameObject);
			}
		}
	}

	static List<Transform> Roots()
	{
		List<Transform> roots = new List<Transform>();
		foreach (Object o in Resources.FindObjectsOfTypeAll(typeof(Transform)))
		{
			Transform t = (Transform)o;
			if (t.parent == null)
			{
				roots.Add(t);
			}
		}
		return roots;
	}
}
