/*
 * A scene behaviour that registers itself in Awake as the instance the platform code reaches. It
 * builds the signed platform-login payload into platformsLoginData and quits the game on the SDK's
 * quit callback.
 */
using UnityEngine;

public class TitleManager : MonoBehaviour
{
	//	=============================================================
	//	=============================================================
	//	Variable
	//	=============================================================
	//	=============================================================
	private static TitleManager	m_Instance		= null;
	public string					platformsLoginData;	// プラットフォームログインの送信データ

	//	=============================================================
	//	=============================================================
	//	Public method
	//	=============================================================
	//	=============================================================
	public static TitleManager Instance()
	{
		// Null until an instance's Awake has run; a later Awake replaces the earlier instance.
		return m_Instance;
	}

	/// <summary>
	/// プラットフォームログインの第二段階：セッションと署名を送信データにする
	/// </summary>
	public void StartPlatformsLogin()
	{
		// One time string feeds both the payload and DESSgin, so the signed time matches the time
		// that is sent.
		string time = PlatformsUlti.CurrentTime();
		this.platformsLoginData = PlatformsUlti.ToTransData( PlatformsUnity.Instance.loginSid, PlatformsUlti.PlatformName, time, PlatformsUlti.DESSgin( time ) );
		Debug.Log( this.platformsLoginData );
	}

	/// <summary>
	/// ゲームを終了する
	/// </summary>
	public void _ND91QuitCallBack()
	{
		// Unity ignores Quit in the Editor.
		Application.Quit();
	}

	//	=============================================================
	//	=============================================================
	//	Unity method
	//	=============================================================
	//	=============================================================
	void Awake()
	{
		m_Instance = this;
	}
}
