using UnityEngine;

namespace Selbenix.Framework
{
	/// <summary>
	/// Holds the two web views of the game, the parents' corner and the full version presentation,
	/// each loading its page; they are there once it has started.
	/// </summary>
	public class WebViewAccessor : MonoBehaviour
	{
		public string m_parentsCornerPage = "Web/ParentsCorner";
		public string m_fullVersionPresentationPage = "Web/FullVersionPresentation";
		private UniWebView m_parentsCornerWebView;
		private UniWebView m_fullVersionPresentationWebView;

		void Start()
		{
			m_parentsCornerWebView = CreateWebView(m_parentsCornerPage);
			m_fullVersionPresentationWebView = CreateWebView(m_fullVersionPresentationPage);
		}

		private UniWebView CreateWebView(string page)
		{
			UniWebView webView = gameObject.AddComponent<UniWebView>();
			webView.url = page;
			webView.Load();
			return webView;
		}

		public UniWebView GetParentsCornerWebView()
		{
			return m_parentsCornerWebView;
		}

		public UniWebView GetFullVersionPresentationWebView()
		{
			return m_fullVersionPresentationWebView;
		}
	}
}
