using UnityEngine;
using System.Collections;

/// <summary>
/// The final fight has two bosses, each with its own HUD panel; the panel of the boss being hit
/// comes to the front.
/// </summary>
public class FinalBoss_PanelManager : MonoBehaviour
{
	static public FinalBoss_PanelManager instance;

	public bool oneBossDown;
	public UIPanel firstBossPanel;
	public UIPanel secondBossPanel;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// false brings the first boss's panel to the front, true the second boss's.
	/// </summary>
	public IEnumerator SetPanel(bool secondBoss)
	{
		firstBossPanel.depth = secondBoss ? 1 : 2;
		secondBossPanel.depth = secondBoss ? 2 : 1;
		yield break;
	}
}
