using UnityEngine;
using System.Collections;

/// <summary>
/// OOB Download Scene 에서 사용된는 스크립트.
/// </summary>
public class OOBDownloadScene : MonoBehaviour
{
	private string expPath;
	private bool alreadyLogged;
	private bool downloadStarted;
	private string nextScene = "LoadingScene";
	
	void Start () 
	{
		Camera.mainCamera.backgroundColor = Color.white;

        // Saved only once, so later launches reuse the first device identifier as the payment ID.
        if (PlayerPrefs.HasKey("paymentUUID") == false)
        {
            PlayerPrefs.SetString("paymentUUID", SystemInfo.deviceUniqueIdentifier);
        }

        IAPHandler.PaymentUUID = PlayerPrefs.GetString("paymentUUID");
	}
	private void OnGUI()
	{
		
		if (!GooglePlayDownloader.RunningOnAndroid())
		{
			GUI.Label(new Rect(10, 10, Screen.width - 10, 20), "Use GooglePlayDownloader only on Android device!");
			return;
		}
		
		// Queried again on every GUI event, and loadLevel reads the field at its current value.
		expPath = GooglePlayDownloader.GetExpansionFilePath();
		
		Debug.Log ( "GetExpansionFilePath : " + expPath );
		
		if (expPath == null)
		{
			GUI.Label(new Rect(10, 10, Screen.width - 10, 20), "External storage is not available!");
		}
		else
		{
			string mainPath 	= GooglePlayDownloader.GetMainOBBPath(expPath);
			string patchPath 	= GooglePlayDownloader.GetPatchOBBPath(expPath);
			// alreadyLogged makes this first check run once, when the file already exists.
			if (!alreadyLogged)
			{
				alreadyLogged = true;
				if (mainPath != null)
				{
					StartCoroutine(loadLevel());
				}
			}
			
			// While the file is absent this block runs on every GUI event, so it repeats the fetch
			// and starts another polling coroutine each time; downloadStarted leaves only one of
			// them to load the file.
			if (mainPath == null)
			{
				GooglePlayDownloader.FetchOBB();
				Debug.Log ( "LoadLevel" );
				StartCoroutine(loadLevel());
			}
		}
	}
	
	protected IEnumerator loadLevel()
	{
		string mainPath;
		// Polls every half second until the expansion file path is available.
		do 
		{
			yield return new WaitForSeconds(0.5f);
			mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);

			Debug.Log ( "waiting mainPath " + mainPath + "\n" );

		} while(mainPath == null);
		
		// mainPath가 널이 아니라면 처리진행
		if (!downloadStarted )
		{
			downloadStarted = true;
			
			string uri = "file://" + mainPath;

			Debug.Log ( "downloading " + uri + "\n" );
			
			// Version 0 is passed as the cache version for LoadFromCacheOrDownload.
			WWW www = WWW.LoadFromCacheOrDownload(uri, 0);
			
			yield return www;
			
			if (www.error != null) 
			{
				  Debug.Log("wwww error "+www.error);
			}
			else
			{
				Application.LoadLevel(nextScene);
			}
		}
	}
}
