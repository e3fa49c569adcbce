using UnityEngine;
using System.Collections;

namespace AlbeTix.IxviRo.CrossPromotion
{
	/// <summary>
	/// One cross-promotion ad: an image to download and the link it opens.
	/// </summary>
	public class CrossPromotionAd {

		private string m_imageURL;
		private string m_link;
		private Texture2D m_image;

		public CrossPromotionAd(string imageURL, string link)
		{
			m_imageURL = imageURL;
			m_link = link;
		}

		public string Link {
			get {
				return m_link;
			}
		}

		public Texture2D Image {
			get {
				return m_image;
			}
		}

		/// <summary>
		/// The image is kept only when it downloaded without error; the callback runs either way.
		/// </summary>
		public IEnumerator DownloadImage(System.Action callback)
		{
			WWW www = new WWW(m_imageURL);
			yield return www;

			if(string.IsNullOrEmpty(www.error))
			{
				m_image = www.texture;
			}

			callback();
		}

		public bool IsAvailable()
		{
			return m_image != null;
		}
	}
}
