/*
 * Shrinks, and for some languages moves, this object on Start according to the current language.
 * Each language has a percentage that multiplies local x and y scale, leaving z alone, and it
 * applies only below 100. So the default of 100, or anything larger, keeps the scene scale. For
 * example, JapaneseResize 80 turns a scale of (1, 1, 1) into (0.8, 0.8, 1). ja, ko and zhcn can
 * also replace the local y position.
 */
using UnityEngine;

public class ResizeFontTranslation : MonoBehaviour
{
	private void Start()
	{
		// Runs once at Start, so scale and position changes apply to the values set in the scene,
		// not to earlier changes. Only the first matching language branch runs, and any other
		// language leaves the transform unchanged. The codes are TextManager_NotCollection.GetLang()'s
		// ("pt", "cz", "zhcn").
		if (TextManager_NotCollection.GetLang() == "ja")
		{
			// A factor of 0 collapses x and y to zero, and a negative factor mirrors them.
			if (this.JapaneseResize < 100f)
			{
				base.transform.localScale = new Vector3(base.transform.localScale.x * (this.JapaneseResize / 100f), base.transform.localScale.y * (this.JapaneseResize / 100f), base.transform.localScale.z);
			}
			// Exact comparison with the field's default value; any other value, 0 included,
			// replaces local y and keeps x and z.
			if (this.YJapanese != -1.111111f)
			{
				base.transform.localPosition = new Vector3(base.transform.localPosition.x, this.YJapanese, base.transform.localPosition.z);
			}
		}
		else if (TextManager_NotCollection.GetLang() == "ko")
		{
			if (this.KoreanResize < 100f)
			{
				base.transform.localScale = new Vector3(base.transform.localScale.x * (this.KoreanResize / 100f), base.transform.localScale.y * (this.KoreanResize / 100f), base.transform.localScale.z);
			}
			if (this.YKorean != -1.111111f)
			{
				base.transform.localPosition = new Vector3(base.transform.localPosition.x, this.YKorean, base.transform.localPosition.z);
			}
		}
		else if (TextManager_NotCollection.GetLang() == "pt")
		{
			// pt, de, es, cz, it, ru and el have no y override, only the scale factor.
			if (this.PTBRResize < 100f)
			{
				base.transform.localScale = new Vector3(base.transform.localScale.x * (this.PTBRResize / 100f), base.transform.localScale.y * (this.PTBRResize / 100f), base.transform.localScale.z);
			}
		}
		else if (TextManager_NotCollection.GetLang() == "de")
		{
			if (this.GermanResize < 100f)
			{
				base.transform.localScale = new Vector3(base.transform.localScale.x * (this.GermanResize / 100f), base.transform.localScale.y * (this.GermanResize / 100f), base.transform.localScale.z);
			}
		}
		else if (TextManager_NotCollection.GetLang() == "es")
		{
			if (this.SpanishResize < 100f)
			{
				base.transform.localScale = new Vector3(base.transform.localScale.x * (this.SpanishResize / 100f), base.transform.localScale.y * (this.SpanishResize / 100f), base.transform.localScale.z);
			}
		}
		else if (TextManager_NotCollection.GetLang() == "cz")
		{
			if (this.CzechResize < 100f)
			{
				base.transform.localScale = new Vector3(base.transform.localScale.x * (this.CzechResize / 100f), base.transform.localScale.y * (this.CzechResize / 100f), base.transform.localScale.z);
			}
		}
		else if (TextManager_NotCollection.GetLang() == "zhcn")
		{
			if (this.ChineseResize < 100f)
			{
				base.transform.localScale = new Vector3(base.transform.localScale.x * (this.ChineseResize / 100f), base.transform.localScale.y * (this.ChineseResize / 100f), base.transform.localScale.z);
			}
			if (this.YChinese != -1.111111f)
			{
				base.transform.localPosition = new Vector3(base.transform.localPosition.x, this.YChinese, base.transform.localPosition.z);
			}
		}
		else if (TextManager_NotCollection.GetLang() == "it")
		{
			if (this.ItalianResize < 100f)
			{
				base.transform.localScale = new Vector3(base.transform.localScale.x * (this.ItalianResize / 100f), base.transform.localScale.y * (this.ItalianResize / 100f), base.transform.localScale.z);
			}
		}
		else if (TextManager_NotCollection.GetLang() == "ru")
		{
			if (this.RussianResize < 100f)
			{
				base.transform.localScale = new Vector3(base.transform.localScale.x * (this.RussianResize / 100f), base.transform.localScale.y * (this.RussianResize / 100f), base.transform.localScale.z);
			}
		}
		else if (TextManager_NotCollection.GetLang() == "el" && this.GreekResize < 100f)
		{
			// Reached only when the language is el and GreekResize is below 100; el with a larger
			// factor changes nothing.
			base.transform.localScale = new Vector3(base.transform.localScale.x * (this.GreekResize / 100f), base.transform.localScale.y * (this.GreekResize / 100f), base.transform.localScale.z);
		}
	}

	/// <summary>
	/// Percentage of the scene scale to keep for ja; 100 or more leaves scale unchanged, and the
	/// other Resize fields work the same for their languages.
	/// </summary>
	public float JapaneseResize = 100f;

	public float KoreanResize = 100f;

	public float ChineseResize = 100f;

	public float PTBRResize = 100f;

	public float GermanResize = 100f;

	public float RussianResize = 100f;

	public float SpanishResize = 100f;

	public float CzechResize = 100f;

	public float ItalianResize = 100f;

	public float GreekResize = 100f;

	/// <summary>
	/// Local y to use for ja; leaving the default -1.111111 keeps the scene's y, and YKorean and
	/// YChinese follow the same rule.
	/// </summary>
	public float YJapanese = -1.111111f;

	public float YKorean = -1.111111f;

	public float YChinese = -1.111111f;
}
