using UnityEngine;

/// <summary>
/// Обновляет текст, отображающий версию игры.
/// </summary>
[RequireComponent(typeof(UILabel))]
public class GameVersionLabel : MonoBehaviour {
	private UILabel m_label;

	private void Awake() {
		m_label = GetComponent<UILabel>();
		UpdateVersion();
	}

	private void OnEnable() {
		// Обновление текста
		UpdateVersion();
	}

	private void UpdateVersion() {
		// Reread on every enable so the label follows the current GameVersion value.
		m_label.text = "v" + GameVersion.Instance.versionId;
	}
}
