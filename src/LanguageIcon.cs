using UnityEngine;

/// <summary>
/// Скрипт сопоставления иконки с текущим языком.
/// </summary>
[RequireComponent(typeof(UISprite))]
public class LanguageIcon : MonoBehaviour {
	/// <summary>
	/// Базовое имя спрайта иконки.
	/// </summary>
	[SerializeField]
	private string langIconBaseName;

    LanguageCode m_Language;
    // Some NGUI script kills our start even if method is disabled
    bool m_started = false;



    void ChangedLanguage(LanguageCode code)
    {
        // Skips the update when the icon already matches the language.
        if (m_Language != code)
        {
            Localize();
        }
    }

	void OnLocalize() {
		if (m_Language != Language.CurrentLanguage()) {
			Localize();
		}
	}

	void OnEnable() {
		if (m_started)
			Localize();
	}

	void Start() {
        m_started = true;
		Localize();
    }

    /// <summary>
    ///  Проверка и обновление спрайта.
    /// </summary>
    public void Localize() {
		UISprite sprite = GetComponent<UISprite>();
		// Without a base name the sprite is left as is, but the language is still recorded.
		if (sprite != null && !string.IsNullOrEmpty(langIconBaseName)) {
			string spriteName = GetSpriteNameForLang(Language.CurrentLanguage().ToString());
			// MakePixelPerfect resizes the sprite, so it is called only when the name actually
			// changes.
			if (sprite.spriteName != spriteName) {
				sprite.spriteName = spriteName;
				sprite.MakePixelPerfect();
			}
		}

		m_Language = Language.CurrentLanguage();
	}

	string GetSpriteNameForLang(string lang) {
		// The sprite name is the base name followed by the language code text.
		return langIconBaseName + lang;
	}
}
