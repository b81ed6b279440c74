using UnityEngine;

/// <summary>
/// One slide of the what's-new popup: its picture loaded from a URL; a tap opens its link, if it has one.
/// </summary>
public class WhatsNewSlide : MonoBehaviour
{
	public TextureLoader image;

	private string m_link;

	public void LoadSlideImage(string url)
	{
		image.Load(url, null);
	}

	public void SetLink(string url)
	{
		m_link = url;
	}

	private void OnClick()
	{
		if (!string.IsNullOrEmpty(m_link))
		{
			Application.OpenURL(m_link);
		}
	}
}
