/*
 * Tests the UC SDK bridge PlatformsUnity and the PlatformsUlti helpers against the recording
 * AndroidJavaClass. The constructor empties the call list before it loads the scene, so the list
 * starts with exactly the calls made while the scene loads.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using UnityEngine;
using Xunit;

public class PlatformsTests
{
	private const string SDK = "cn.uc.gamesdk.unity3d.UCGameSdk.";
	private PlatformsUnity m_Platforms;

	public PlatformsTests()
	{
		AndroidJavaClass.calls.Clear();
		UnityPlayer.LoadScene();
		this.m_Platforms = GameObject.Find( "PlatformsUnity" ).GetComponent< PlatformsUnity >();
	}

	[Fact]
	public void LoginSuccessKeepsTheSidAndBuildsTheSignedLoginRequest()
	{
		this.m_Platforms.onLoginSuccess( "ucid=1&sid=abc123" );

		Assert.Equal( "abc123", this.m_Platforms.loginSid );
		Assert.Equal( 0, this.m_Platforms.loginResult );
		// The login payload is Base64 of a JSON array: session id, platform name, time and the
		// time's signature.
		string[] request = JsonSerializer.Deserialize< string[] >( Convert.FromBase64String( TitleManager.Instance().platformsLoginData ) );
		Assert.Matches( "^[0-9]{12}$", request[ 2 ] );
		Assert.Equal( new string[] { "abc123", "UC", request[ 2 ], PlatformsUlti.DESSgin( request[ 2 ] ) }, request );
	}

	[Fact]
	public void CheckOutSendsThePaymentWhichEndsOnlyWithTheSdksAnswer()
	{
		this.m_Platforms.orderNumer = "A001";
		this.m_Platforms.CheckOut( "x", "x", "x", "6" );
		// The stub joins arguments with ", ", so bools print as False and empty strings leave
		// empty slots.
		Assert.Equal( SDK + "onPayment(False, 6, 2449, , , , ordernum=A001)", AndroidJavaClass.calls[ AndroidJavaClass.calls.Count - 1 ] );

		// After a reset, the state code stays unset until the SDK's success or failure message
		// arrives.
		this.m_Platforms.ResetPaymentStateCode();
		Assert.False( this.m_Platforms.IsPaymentStateCode() );
		this.m_Platforms.onPaymentSuccess( "paid" );
		Assert.True( this.m_Platforms.IsPaymentStateCode() );
		this.m_Platforms.ResetPaymentStateCode();
		this.m_Platforms.onPaymentFail( "failed" );
		Assert.True( this.m_Platforms.IsPaymentStateCode() );
	}

	[Fact]
	public void SdkStartsThenTheFloatButtonIsCreatedOnceAndExitQuits()
	{
		Assert.Equal( new string[] { SDK + "setLogLevel(2)", SDK + "setOrientation(1)", SDK + "setLoginUISwitch(1)" }, AndroidJavaClass.calls.GetRange( 0, 3 ) );
		Assert.StartsWith( SDK + "initSDK(False, 2, 0, 0, 0, ", AndroidJavaClass.calls[ 3 ] );
		AndroidJavaClass.calls.Clear();

		this.m_Platforms.OnInitResult( "0" );
		// After an init result of 0, the first show creates the float button before showing it.
		this.m_Platforms.showUCFloatButton( 1, 2, true );
		Assert.Equal( new string[] { SDK + "createFloatButton()", SDK + "showFloatButton(1, 2, True)" }, AndroidJavaClass.calls );

		bool quit = false;
		Action onQuit = () => quit = true;
		// quitting is static, so the handler is removed again to keep it out of later tests.
		Application.quitting += onQuit;
		this.m_Platforms.onTyGameExit( "exit" );
		Application.quitting -= onQuit;
		Assert.True( quit );
	}

	[Fact]
	public void UtilitiesSignTimeAndReadJson()
	{
		byte[] key = Encoding.UTF8.GetBytes( PlatformsUlti.DESKey );
		using( DES des = DES.Create() )
		{
			des.Key = key;
			// Decrypting with the key as IV proves that DESSginRegister joins its fields with |
			// and encrypts with DESKey as both key and IV.
			byte[] plain = des.DecryptCbc( Convert.FromBase64String( PlatformsUlti.DESSginRegister( "user", "id1", "9", "201612131200" ) ), key );
			Assert.Equal( "user|id1|9|201612131200", Encoding.UTF8.GetString( plain ) );
		}
		Assert.Matches( "^[0-9]{12}$", PlatformsUlti.CurrentTime() );
		Assert.Matches( "^[a-zA-Z0-9]{4}$", PlatformsUlti.Str4Random() );

		PlayerStat[] players = PlatformsUnity.JsonToClasses< PlayerStat >( "[{\"openid\":\"o1\",\"pf\":\"p1\"},{\"openid\":\"o2\"}]" );
		// The missing pf comes out as an empty string rather than null.
		Assert.Equal( new string[] { "o1", "p1", "o2", "" }, new string[] { players[ 0 ].openid, players[ 0 ].pf, players[ 1 ].openid, players[ 1 ].pf } );
	}
}
