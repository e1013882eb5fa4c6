using UnityEngine;
using System;
using System.Net;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using SimpleJSON;

public class CheckConfigOnServerAppliFull : MonoBehaviour
{
	private static string s_serverResponse = string.Empty;
	private static volatile bool s_isResponseReceived = false;
	private static string nameDevice = string.Empty;
	private static int screenHeight = 0;
	private static int screenwidth = 0;
	
	private float m_timeWaitServerAnswer;
	public string m_serverUrl = "http://api.pixelservice.example/getPixelDescription.php?id=";
	
	void Start ()
	{
		CheckIfDeviceIsSupported();
	}
	
	void Update ()
	{
		if(s_isResponseReceived)
		{
			TreatServerResponse();	
			s_isResponseReceived = false;
		}
	}
	
	private void TreatServerResponse()
	{
		if(s_serverResponse.Contains("nbRequest"))
		{
			Debug.Log("NBREQUEST");
		}
		else if(s_serverResponse.Contains("Error"))
		{
			Debug.Log("NBREQUEST");
		}
		else if(s_serverResponse.Contains("id_device"))
		{
			JSONNode node = JSONNode.Parse(s_serverResponse);
			
			/*o	id_device:		STRING  => identifiant de l'appareil (tel quel)
			o 	pixel_hauteur:	FLOAT 	=> hauteur de virgule en pixel, permet de fixer le ratio pour le passage de (mm) à (pixels)
			o	pixel_largeur:	FLOAT	=> idem en largeur
			o	pixel_affich_hauteur: FLOAT => hauteur en pixel, de 0 à 9.5 cm, affichage du carré (entouré de vert)
			o	resol_hauteur:	INT		=> nb pixel hauteur de l'appareil
			o	resol_largeur:	INT 	=> nb pixel largeur
			*/
			
			string id_device = node["id_device"].Value;
			float pixel_hauteur = node["pixel_hauteur"].AsFloat;
			float pixel_largeur = node["pixel_largeur"].AsFloat;
			float pixel_affich_hauteur = node["pixel_affich_hauteur"].AsFloat;
			int resol_hauteur = node["resol_hauteur"].AsInt;
			int resol_largeur = node["resol_largeur"].AsInt;
			
			gameObject.GetComponent<GameController2>().InitializeAnalyse(pixel_hauteur,pixel_largeur);
			
			Debug.Log("IS OK");
		}
		else if(s_serverResponse.Equals(string.Empty))
		{
			Debug.Log("NOTHING");
		}
	}
	
	private void CheckIfDeviceIsSupported()
	{
		GameController2 controller = FindObjectOfType<GameController2>();
		if(!controller.IsInitialized())
		{
			m_timeWaitServerAnswer = Time.time;
			nameDevice = RetrieveDeviceId();
			screenHeight = RetrieveDeviceHeight();
			screenwidth = RetrieveDeviceWidth();
			
			if(nameDevice != null && screenHeight > 0 && screenwidth > 0)
			{
				Thread serverweFeedbackThread =  new Thread(InitializeDetectionByServer);
				serverweFeedbackThread.Start();
			}
		}
	}
	
	private void InitializeDetectionByServer()
	{
		string serverResult;
		try
		{
			serverResult = GetServerStringWWW(nameDevice, screenHeight, screenwidth);
		}
		catch(Exception e)
		{
			serverResult = "Error: " + e.Message;
		}
		Debug.Log("server send: " + serverResult);
		s_serverResponse = serverResult;
		s_isResponseReceived = true;
	}
	
	private string RetrieveDeviceId()
	{
		string id = null;
		
		if(SystemInfo.deviceModel != null)
		{
			id = SystemInfo.deviceModel;
		}
		
		return id;
	}
	
	private int RetrieveDeviceHeight()
	{
		int result = 0;
		#if UNITY_ANDROID
		result = DisplayMetricsAndroid.HeightPixels;
		#endif
		
		return result;
	}
	
	private int RetrieveDeviceWidth()
	{
		int result = 0;
		#if UNITY_ANDROID
		result = DisplayMetricsAndroid.WidthPixels;
		#endif
		
		return result;
	}
	
	private string GetServerStringWWW(string idDevice, int heightDevice, int widthDevice)
	{
		string url = GetServerUrl(idDevice, heightDevice, widthDevice);
		Debug.Log("Adress server = " + url);
		
		HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
		using(HttpWebResponse response = (HttpWebResponse) request.GetResponse())
		using(Stream receiveStream = response.GetResponseStream())
		using(StreamReader readStream = new StreamReader(receiveStream))
		{
			string data = readStream.ReadToEnd();
			
			return data;
		}
	}
	
	private string GetServerUrl(string idDevice, int heightDevice, int widthDevice)
	{
   		string url = m_serverUrl;
      string dataUrl = string.Empty;
      
      if(heightDevice > widthDevice)
      {
         dataUrl = WWW.EscapeURL(idDevice) + "&height="+ heightDevice + "&width=" + widthDevice;
      }
      else
      {
         dataUrl = WWW.EscapeURL(idDevice) + "&height="+ widthDevice + "&width=" + heightDevice;
      }
      
      string result = url + dataUrl;
      
      return result;
	}
}
