using UnityEngine;

/// <summary>
/// Переключатель языка.
/// </summary>
public class LanguageChanger : MonoBehaviour {
    /// <summary>
    /// Доступные коды языков.
    /// </summary>
    private string[] m_availableLanguages;
	
    /// <summary>
    /// Текущий язык.
    /// </summary>
    int m_currentLangIndex;

    void Start() {
		// Загрузка поддерживаемых языков
		m_availableLanguages = Language.GetLanguages();

        // Загрузка текущего кода языка
		string currentLanguage = Language.CurrentLanguage().ToString();
		// -1 marks the current language as not found; the first click then moves to index 0.
		m_currentLangIndex = -1;

		// Поиск текущего языка в перечне доступных
		for (int i = 0; i < m_availableLanguages.Length; i++) {
			if (currentLanguage == m_availableLanguages[i]) {
				m_currentLangIndex = i;
				break;
			}
		}
	
		// Такой ситуации быть не может, но на всякий случай
		if (m_currentLangIndex == -1) {
			Debug.LogError("Current lang '" + currentLanguage + "' not found in available langs!");
		}
    }

	/// <summary>
	/// Слушатель нажатий на кнопку переключения языков.
	/// </summary>
	private void NGUIChangeLanguage() {
        m_currentLangIndex++;
        // Wraps past the last language back to the first, cycling on each click.
        if (m_currentLangIndex >= m_availableLanguages.Length) {
            m_currentLangIndex = 0;
        }
        Language.SwitchLanguage(m_availableLanguages[m_currentLangIndex]);
    }
}
