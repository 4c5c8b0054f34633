/*
 * Drives MaintenanceManager through the UnityPlayer scene and checks what its dialog shows. Each
 * test gets a fresh scene and one frame, then opens the dialog, runs frames or changes restSecond,
 * and reads the labels of the instantiated maintenance_text object.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

public class MaintenanceManagerTests
{
	private const string TEXT_PATH = "scroll_panel/scroll_grid/text";
	private MaintenanceManager m_Manager;

	public MaintenanceManagerTests()
	{
		UnityPlayer.LoadScene();
		UnityPlayer.Run( UnityPlayer.FRAME_TIME );
		this.m_Manager = GameObject.Find( "maintenance_dialog" ).GetComponent< MaintenanceManager >();
		this.m_Manager.titleString = "Title";
		this.m_Manager.infoString = "Info";
		// 3700 s is 1 h 1 min 40 s, which the first test expects to show as 01 and 02, so a part
		// minute counts as a whole one.
		this.m_Manager.restSecond = 3700;
	}

	private static string Label( string path )
	{
		return GameObject.Find( "maintenance_text" ).transform.Find( path ).GetComponent< UILabel >().text;
	}

	private static string TimeLine( string hours, string minutes )
	{
		return TextData.GetTextByID( 120004 ) + " [ff047d]" + hours + TextData.GetTextByID( 120007 ) + minutes + TextData.GetTextByID( 120008 ) + "[362e2b]\n\n";
	}

	[Fact]
	public void OpenFadesInToTheCountdownAndRefusesASecondOpen()
	{
		Assert.True( this.m_Manager.OpenMaintenanceWindow() );
		UnityPlayer.Run( 1.0f );

		Assert.True( this.m_Manager.IsMaintenanceWindowOpen() );
		Assert.Equal( "Title", Label( "title" ) );
		Assert.Equal( TimeLine( "01", "02" ) + "Info", Label( TEXT_PATH ) );
		// GameObject.Find only sees active objects, so null means the OK button is hidden while
		// the countdown runs.
		Assert.Null( GameObject.Find( "ok_btn" ) );
		Assert.False( this.m_Manager.OpenMaintenanceWindow() );
	}

	[Fact]
	public void CountdownTextFollowsRestSecond()
	{
		this.m_Manager.OpenMaintenanceWindow();
		UnityPlayer.Run( 1.0f );

		this.m_Manager.restSecond = 3599;
		UnityPlayer.Run( UnityPlayer.FRAME_TIME );
		Assert.Equal( TimeLine( "01", "00" ) + "Info", Label( TEXT_PATH ) );

		// A negative rest shows as 00 and 00, and 25 hours, below, drops the time line altogether.
		this.m_Manager.restSecond = -30;
		UnityPlayer.Run( UnityPlayer.FRAME_TIME );
		Assert.Equal( TimeLine( "00", "00" ) + "Info", Label( TEXT_PATH ) );

		this.m_Manager.restSecond = 25 * 3600;
		UnityPlayer.Run( UnityPlayer.FRAME_TIME );
		Assert.Equal( "Info", Label( TEXT_PATH ) );

		this.m_Manager.SetRestTimeZero();
		// SetRestTimeZero rewrites the label at once, without a frame, and shows 0 with only the
		// minutes text.
		Assert.Equal( TextData.GetTextByID( 120004 ) + " [ff047d]0" + TextData.GetTextByID( 120008 ) + "[362e2b]\n\nInfo", Label( TEXT_PATH ) );
	}

	[Fact]
	public void FinishShowsOkRestartHidesItAndTheTapCloses()
	{
		this.m_Manager.OpenMaintenanceWindow();
		UnityPlayer.Run( 1.0f );
		this.m_Manager.FinishMaintenanceWindow();
		Assert.True( this.m_Manager.IsMaintenanceWindowFinish() );
		Assert.NotNull( GameObject.Find( "ok_btn" ) );

		this.m_Manager.RestartMaintenanceWindow();
		Assert.False( this.m_Manager.IsMaintenanceWindowFinish() );
		Assert.Null( GameObject.Find( "ok_btn" ) );

		this.m_Manager.FinishMaintenanceWindow();
		CommonButton okBtn = GameObject.Find( "ok_btn" ).GetComponent< CommonButton >();
		// OnClick is non-public, so it is called by reflection, as NGUI's tap would call it.
		typeof( CommonButton ).GetMethod( "OnClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic ).Invoke( okBtn, null );
		UnityPlayer.Run( 1.0f );

		Assert.True( this.m_Manager.IsMaintenanceWindowClosed() );
		Assert.False( this.m_Manager.IsMaintenanceWindowOpen() );
		Assert.Null( GameObject.Find( "maintenance_text" ) );
		Assert.Equal( string.Empty, this.m_Manager.titleString + this.m_Manager.infoString );
		Assert.True( this.m_Manager.OpenMaintenanceWindow() );
	}
}
