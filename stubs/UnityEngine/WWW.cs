// Stand-in for Unity's WWW and WWWForm (UnityEngine): synchronous HTTP, done once constructed.
using System;
using System.IO;
using System.Net;
using System.Text;

namespace UnityEngine
{
	public class WWW
	{
		public string url { get; private set; }
		public byte[] bytes { get; private set; }
		public string error { get; private set; }		// null on success
		public bool isDone { get { return true; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		public WWW(string url) { Load(url, null); }
		public WWW(string url, WWWForm form) { Load(url, form.data); }

		// Url-encodes a value for a query string (a space as '+').
		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }

		// GET, or POST of url-encoded form data; an HTTP error status gives e.g. "404 Not Found" with the body kept.
		void Load(string address, byte[] postData)
		{
			url = address;
			bytes = new byte[0];
			try
			{
				var request = (HttpWebRequest)WebRequest.Create(address);
				request.Timeout = request.ReadWriteTimeout = 10000;
				if (postData != null)
				{
					request.Method = "POST";
					request.ContentType = "application/x-www-form-urlencoded";
					request.ServicePoint.Expect100Continue = false;
					using (Stream s = request.GetRequestStream())
						s.Write(postData, 0, postData.Length);
				}
				using (var response = (HttpWebResponse)request.GetResponse())
					bytes = ReadBody(response);
			}
			catch (WebException e) when (e.Response is HttpWebResponse)
			{
				using (var response = (HttpWebResponse)e.Response)
				{
					error = (int)response.StatusCode + " " + response.StatusDescription;
					bytes = ReadBody(response);
				}
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}

		static byte[] ReadBody(WebResponse response)
		{
			using (Stream s = response.GetResponseStream())
			using (var m = new MemoryStream())
			{
				s.CopyTo(m);
				return m.ToArray();
			}
		}

		// A new texture each time, named after the url: a PNG's size is read from its header, anything else is 8x8.
		public Texture2D texture
		{
			get
			{
				bool png = bytes.Length >= 24 && bytes[0] == 0x89 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G';
				Texture2D t = png ? new Texture2D(BigEndian(16), BigEndian(20)) : new Texture2D(8, 8);
				t.name = url;
				return t;
			}
		}

		int BigEndian(int at) { return bytes[at] << 24 | bytes[at + 1] << 16 | bytes[at + 2] << 8 | bytes[at + 3]; }
	}

	public class WWWForm
	{
		readonly StringBuilder m_Body = new StringBuilder();

		public void AddField(string fieldName, string value)
		{
			if (m_Body.Length > 0) m_Body.Append('&');
			m_Body.Append(WebUtility.UrlEncode(fieldName)).Append('=').Append(WebUtility.UrlEncode(value));
		}

		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

		// The url-encoded body (application/x-www-form-urlencoded).
		public byte[] data { get { return Encoding.UTF8.GetBytes(m_Body.ToString()); } }
	}
}
