/*
 * Drives a maintenance notice popup through a state machine stepped from Unity's Update. Start
 * loads the window prefab and hides it, and OpenMaintenanceWindow fades it in. A countdown loop
 * then rewrites the remaining-time text every frame from restSecond, and outside calls move it to
 * a finished state that shows an OK button. Tapping OK, or calling CloseMaintenanceWindow, fades
 * the window out; leaving that fade hides the window and clears title and info. Every transition
 * goes through _ChangeState, which runs the old state's exit step and then the new state's init
 * step. Callers set titleString, infoString and restSecond, and this class never counts restSecond
 * down.
 */
using UnityEngine;

/// <summary>
/// Instance() finds this component through the scene object named by OBJECT_NAME, so static access
/// only works when the component sits on that object.
/// </summary>
public class MaintenanceManager : MonoBehaviour {
    //	=============================================================
    //	=============================================================
    //	Constant
    //  =============================================================
    //  =============================================================
    private const string OBJECT_NAME			= "maintenance_dialog";
    /// <summary>
    /// Prefab name under the permanent UI prefab folder; Start also passes it as the loaded
    /// object's name.
    /// </summary>
    private const string UI_RESOURCE_NAME	= "maintenance_text";
    /// <summary>
    /// These IDs are looked up through TextData.GetTextByID each time the remaining-time line is
    /// built.
    /// </summary>
    private const int TEXT_ID_REST_INFO      = 120004;   // 残り時間の説明
    private const int TEXT_ID_REST_HOUR      = 120007;   // 時間
    private const int TEXT_ID_REST_MIN       = 120008;   // 分

    //	=============================================================
    //	=============================================================
    //  Variable
    //  =============================================================
    //  =============================================================
    private static MaintenanceManager 	m_Instance		= null;
    /// <summary>
    /// Written only by _ChangeState and _ResetValue; Awake puts it at NONE, because the enum's
    /// default value 0 would otherwise mean TEXT_IN.
    /// </summary>
    private MaintenanceManager.EMaintenanceState 		m_State;
    /// <summary>
    /// Seconds spent in the current state: cleared on every state entry and advanced after each
    /// per-frame step.
    /// </summary>
    private float 				m_Time;			// タイマー
    /// <summary>
    /// Loaded in Start; the public restart, finish, close and query methods check it for null
    /// before acting.
    /// </summary>
    private GameObject 			m_WindowObj;			// メンテナンスウィンドウオブジェクト
    /// <summary>
    /// Set from outside and only read for display.
    /// </summary>
    private int 				m_RestSecond;			// 表示用残り時間
    private string 				m_TitleString;	// メンテナンスタイトル
    private string 				m_InfoString;	// メンテナンス情報
    
    //  =============================================================
    //  =============================================================
    //  Enum
    //  =============================================================
    //  =============================================================
    private enum EMaintenanceState
	{
		/// <summary>
		/// OpenMaintenanceWindow accepts this state or CLOSED, so a window can be opened again
		/// after a full close.
		/// </summary>
		eSTATE_MAINTENANCE_NONE					= -1,	// 何もしない（エラー用）
		
		eSTATE_MAINTENANCE_TEXT_IN				= 0,	// ポップアップ表示
		/// <summary>
		/// Only RestartMaintenanceWindow enters it from FINISH, and only FinishMaintenanceWindow
		/// leaves it early; each frame here rewrites the countdown text.
		/// </summary>
		eSTATE_MAINTENANCE_TEXT_LOOP			= 1,	// メンテナンスカウントダウン
		/// <summary>
		/// OK button is visible; it waits for a tap or for CloseMaintenanceWindow.
		/// </summary>
		eSTATE_MAINTENANCE_TEXT_FINISH			= 2,	// メンテナンス終了
		eSTATE_MAINTENANCE_TEXT_OUT				= 3,	// ポップアップ閉じる
		eSTATE_MAINTENANCE_CLOSED				= 4,	// 終了
		
		eSTATE_MAINTENANCE_MAX					= 5,
	}

	//	=============================================================
	//	=============================================================
	//	Public property
	//  =============================================================
	//  =============================================================
	public int restSecond
	{
		get{ return m_RestSecond; }
		set{ m_RestSecond = value; }
	}

	/// <summary>
	/// Read only when the window starts fading in, so a change after opening shows on the next
	/// open.
	/// </summary>
	public string titleString
	{
		get{ return m_TitleString; }
		set{ m_TitleString = value; }
	}

	/// <summary>
	/// Appended under the countdown line on every rewrite, so while in LOOP a change shows on the
	/// next frame.
	/// </summary>
	public string infoString
	{
		get{ return m_InfoString; }
		set{ m_InfoString = value; }
	}

	//	=============================================================
	//	=============================================================
	//	Public method
	//	=============================================================
	//	=============================================================
	public static MaintenanceManager Instance()
	{
		// The lookup is retried on each call until it succeeds; if the named object is not in the
		// scene, null is returned.
		if( m_Instance == null )
		{
			GameObject obj = GameObject.Find( OBJECT_NAME );
			if( obj != null )
			{
				m_Instance = obj.GetComponent< MaintenanceManager >();
			}
		}
		return m_Instance;
	}

	/// <summary>
	/// メンテナンスウィンドウを開く
	/// </summary>
	public bool OpenMaintenanceWindow()
	{
		bool ret = false;
		// Only starts from NONE or CLOSED; while the popup is on screen or fading out, a second
		// call returns false and changes nothing.
		if( m_State == MaintenanceManager.EMaintenanceState.eSTATE_MAINTENANCE_NONE ||
			m_State == MaintenanceManager.EMaintenanceState.eSTATE_MAINTENANCE_CLOSED
			)
		{
			this._ChangeState( MaintenanceManager.EMaintenanceState.eSTATE_MAINTENANCE_TEXT_IN );
			ret = true;
		}
		return ret;
	}

	/// <summary>
	/// メンテナンスウィンドウを再表示する
	/// </summary>
	public void RestartMaintenanceWindow()
	{
		if( m_WindowObj != null )
		{
			// FINISH goes back to LOOP: the OK button is hidden again and the per-frame text
			// refresh resumes; every other state is left as it is.
			if( m_State == MaintenanceManager.EMaintenanceState.eSTATE_MAINTENANCE_TEXT_FINISH )
			{
				this._ChangeState( MaintenanceManager.EMaintenanceState.eSTATE_MAINTENANCE_TEXT_LOOP );
			}
		}
	}

	/// <summary>
	/// メンテナンスウィンドウ画面を終了する
	/// </summary>
	public void FinishMaintenanceWindow()
	{
		if( m_WindowObj != null )
		{
			// Only LOOP can move to FINISH; that stops the text refresh and shows the OK button.
			if( m_State == MaintenanceManager.EMaintenanceState.eSTATE_MAINTENANCE_TEXT_LOOP )
			{
				this._ChangeState( MaintenanceManager.EMaintenanceState.eSTATE_MAINTENANCE_TEXT_FINISH );
			}
		}
	}
	
	/// <summary>
	/// メンテナンスウィンドウを閉じ始める
	/// </summary>
	public void CloseMaintenanceWindow()
	{
		if( m_WindowObj != null )
		{
			// Only FINISH can start the fade-out, so a window still counting down has to be
			// finished first.
			if( m_State == MaintenanceManager.EMaintenanceState.eSTATE_MAINTENANCE_TEXT_FINISH )
			{
				this._ChangeState( MaintenanceManager.EMaintenanceState.eSTATE_MAINTENANCE_TEXT_OUT );
			}
		}
	}

	/// <summary>
	/// メンテナンスウィンドウが開いているかどうか
	/// </summary>
	public bool IsMaintenanceWindowOpen()
	{
		bool ret = false;
		if( m_WindowObj != null )
		{
			// OUT is not counted as open even though the object stays active until the fade-out
			// ends.
			if( m_State == MaintenanceManager.EMaintenanceState.eSTATE_MAINTENANCE_TEXT_IN ||
				m_State == MaintenanceManager.EMaintenanceState.eSTATE_MAINTENANCE_TEXT_LOOP ||
				m_State == MaintenanceManager.EMaintenanceState.eSTATE_MAINTENANCE_TEXT_FINISH)
			{
				ret = true;
			}
		}
		return ret;
	}

	/// <summary>
	/// メンテナンスウィンドウが開いていないかどうか
	/// </summary>
	public bool IsMaintenanceWindowNone()
	{
		return m_State == MaintenanceManager.EMaintenanceState.eSTATE_MAINTENANCE_NONE;
	}

	/// <summary>
	/// メンテナンスウィンドウのメンテナンス終了かどうか
	/// </summary>
	public bool IsMaintenanceWindowFinish()
	{
		return m_State == MaintenanceManager.EMaintenanceState.eSTATE_MAINTENANCE_TEXT_FINISH;
	}

	
	/// <summary>
	/// メンテナンスウィンドウが閉じているかどうか
	/// </summary>
	public bool IsMaintenanceWindowClosed()
	{
		return m_State == MaintenanceManager.EMaintenanceState.eSTATE_MAINTENANCE_CLOSED;
	}

	//	=============================================================
	//	=============================================================
	//	Private method
	//	=============================================================
	//	=============================================================
	/// <summary>
	/// 状態を変更する
	/// </summary>
	/// <param name="state">次の状態</param>
	private void _ChangeState( MaintenanceManager.EMaintenanceState state )
	{
		// The exit step runs while m_State still holds the old value, so the matching exit handler
		// is picked; init runs after the assignment for the same reason.
		this._ExitState();
		// Leaving OUT calls _ResetValue, which writes NONE, but this assignment comes after it, so
		// a finished close ends in CLOSED.
		this.m_State = state;
		this._InitState();
	}

	/// <summary>
	/// 状態の初期化
	/// </summary>
	private void _InitState()
	{
		this.m_Time = 0.0f;
		switch( this.m_State )
		{
		case MaintenanceManager.EMaintenanceState.eSTATE_MAINTENANCE_TEXT_IN:
			this._InitStateMaintenanceTextIn();
			break;
		case MaintenanceManager.EMaintenanceState.eSTATE_MAINTENANCE_TEXT_LOOP:
			this._InitStateMaintenanceTextLoop();
			break;
		case MaintenanceManager.EMaintenanceState.eSTATE_MAINTENANCE_TEXT_FINISH:
			this._InitStateMaintenanceTextFinish();
			break;
		case MaintenanceManager.EMaintenanceState.eSTATE_MAINTENANCE_TEXT_OUT:
			this._InitStateMaintenanceTextOut();
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// 状態の更新
	/// </summary>
	private void _UpdateState()
	{
		switch( this.m_State )
		{
		case MaintenanceManager.EMaintenanceState.eSTATE_MAINTENANCE_TEXT_IN:
			this._UpdateStateMaintenanceTextIn();
			break;
		case MaintenanceManager.EMaintenanceState.eSTATE_MAINTENANCE_TEXT_LOOP:
			this._UpdateStateMaintenanceTextLoop();
			break;
		case MaintenanceManager.EMaintenanceState.eSTATE_MAINTENANCE_TEXT_FINISH:
			this._UpdateStateMaintenanceTextFinish();
			break;
		case MaintenanceManager.EMaintenanceState.eSTATE_MAINTENANCE_TEXT_OUT:
			this._UpdateStateMaintenanceTextOut();
			break;
		default:
			break;
		}
		// Added after the handler runs, so a state entered this frame starts at zero and then gets
		// this frame's delta.
		this.m_Time += Time.deltaTime;
	}

	/// <summary>
	/// 状態の終了
	/// </summary>
	private void _ExitState()
	{
		switch( this.m_State )
		{
		case MaintenanceManager.EMaintenanceState.eSTATE_MAINTENANCE_TEXT_IN:
			this._ExitStateMaintenanceTextIn();
			break;
		case MaintenanceManager.EMaintenanceState.eSTATE_MAINTENANCE_TEXT_LOOP:
			this._ExitStateMaintenanceTextLoop();
			break;
		case MaintenanceManager.EMaintenanceState.eSTATE_MAINTENANCE_TEXT_FINISH:
			this._ExitStateMaintenanceTextFinish();
			break;
		case MaintenanceManager.EMaintenanceState.eSTATE_MAINTENANCE_TEXT_OUT:
			this._ExitStateMaintenanceTextOut();
			break;
		default:
			break;
		}
	}

	private void _InitStateMaintenanceTextIn()
	{
		{
			// Needs the window loaded by Start before the first open.
			m_WindowObj.SetActive( true );
			// The prefab needs a child named title that carries a UILabel.
			UILabel titleText = m_WindowObj.transform.Find( "title" ).GetComponent< UILabel >();
			titleText.text = m_TitleString;
		}
		{
			GameObject okBtn = m_WindowObj.transform.Find( "ok_btn" ).gameObject;
			// Kept hidden through fade-in and countdown; FINISH is the only state that turns it
			// on.
			okBtn.SetActive( false );
		}
		
		// Filled before the fade starts, so the first visible frame already shows the time.
		this._UpdateInfoText();
		
		// The window animation's pause and stop settings are reset on every open.
		m_WindowObj.GetComponent< ObnerenAnimation >().pauseType = ObnerenAnimation.EPauseType.None;
		m_WindowObj.GetComponent< ObnerenAnimation >().SetStopType( ObnerenAnimation.EStopType.eTYPE_NONE );
		// Component index 0 is used as the fade-in and index 1 as the fade-out, so their order on
		// the prefab matters.
		TweenColorObneren tweenAlpha = m_WindowObj.GetComponents< TweenColorObneren >()[ 0 ];
		// Rewound to zero so each open replays the fade-in from its start.
		tweenAlpha.SetTime( 0.0f );
		tweenAlpha.Play( true );
	}

	private void _UpdateStateMaintenanceTextIn()
	{
		TweenColorObneren tweenAlpha = m_WindowObj.GetComponents< TweenColorObneren >()[ 0 ];
		// When the fade-in factor reaches 1, the tween is disabled and the state moves on to LOOP.
		if (tweenAlpha.tweenFactor >= 1.0f) {
            tweenAlpha.enabled = false;
            _ChangeState(MaintenanceManager.EMaintenanceState.eSTATE_MAINTENANCE_TEXT_LOOP);
		}
	}

	private void _ExitStateMaintenanceTextIn()
	{
	}

	private void _InitStateMaintenanceTextLoop()
	{
		GameObject okBtn = m_WindowObj.transform.Find( "ok_btn" ).gameObject;
		okBtn.SetActive( false );
	}

	private void _UpdateStateMaintenanceTextLoop()
	{
		// Runs every frame, so a restSecond set from outside shows at once.
		this._UpdateInfoText();
	}

	private void _ExitStateMaintenanceTextLoop()
	{
	}

	private void _InitStateMaintenanceTextFinish()
	{
		GameObject okBtn = m_WindowObj.transform.Find( "ok_btn" ).gameObject;
		okBtn.SetActive( true );
	}

	private void _UpdateStateMaintenanceTextFinish()
	{
		CommonButton okBtn = m_WindowObj.transform.Find( "ok_btn" ).GetComponent< CommonButton >();
		// The tap is cleared with ResetTap before closing so it is not read again; closing goes
		// through the public method, which moves FINISH to OUT.
		if( okBtn.isTap == true )
		{
			okBtn.ResetTap();
			this.CloseMaintenanceWindow();
		}
	}

	private void _ExitStateMaintenanceTextFinish()
	{
	}

	private void _InitStateMaintenanceTextOut()
	{
		// Enabled and played on every close; index 1 is the fade-out component.
		TweenColorObneren tweenAlpha = m_WindowObj.GetComponents< TweenColorObneren >()[ 1 ];
		tweenAlpha.enabled = true;
		tweenAlpha.Play( true );
	}

	private void _UpdateStateMaintenanceTextOut()
	{
		TweenColorObneren tweenAlpha = m_WindowObj.GetComponents< TweenColorObneren >()[ 1 ];
		// When the fade-out ends, the move to CLOSED runs the OUT exit step, which hides and
		// resets the window.
		if( tweenAlpha.tweenFactor >= 1.0f )
		{
			this._ChangeState( MaintenanceManager.EMaintenanceState.eSTATE_MAINTENANCE_CLOSED );
		}
	}

	private void _ExitStateMaintenanceTextOut()
	{
		// Hiding and resetting happen when OUT is left, not when CLOSED is entered.
		this.m_WindowObj.SetActive( false );
		this._ResetValue();
	}

	/// <summary>
	/// 情報テキストの更新
	/// </summary>
	private void _UpdateInfoText()
	{
		if( m_WindowObj != null )
		{
			UILabel infoText = m_WindowObj.transform.Find( "scroll_panel/scroll_grid/text" ).GetComponent< UILabel >();
			string info = string.Empty;
			
			int second = m_RestSecond;
			int hour = second / 3600;
			// Minutes are the remainder after whole hours, plus one: 3725 s gives hour 1 and
			// 125/60+1 = 3 minutes, and 120 s gives 3 minutes.
			int min = ( second - 3600 * hour ) / 60 + 1;
			
			// Rolls a full hour over: 3599 s gives 59+1 = 60 minutes, which becomes 1 hour and 0
			// minutes.
			if( min >= 60 )
			{
				hour ++;
				min = 0;
			}
			
			// For -30 s, hour is 0 by integer division and min is 1 before this line sets it to 0,
			// so 00 and 00 are shown.
			if( m_RestSecond < 0 )
			{
				min = 0;
			}
			
			// Above 24 hours the countdown line stays empty and only infoString is shown.
			if( hour > 24 )
            {
            }
            else
            {
                string infoStr = TextData.GetTextByID(TEXT_ID_REST_INFO);
                // If the looked-up text contains five question marks, a fixed UTF-8 byte sequence
                // is decoded and used in its place; the other two lookups below do the same.
                if (infoStr.Contains("?????"))
                {
                    byte[] buffer = new byte[] { 0xE8, 0xBF, 0x98, 0xE5, 0x89, 0xA9 };
                    infoStr = System.Text.Encoding.UTF8.GetString(buffer);
                }

                string hourStr = TextData.GetTextByID(TEXT_ID_REST_HOUR);
                if (hourStr.Contains("?????"))
                {
                    byte[] buffer = new byte[] { 0xE6, 0x97, 0xB6, 0xE9, 0x97, 0xB4 };
                    hourStr = System.Text.Encoding.UTF8.GetString(buffer);
                }

                string minStr = TextData.GetTextByID(TEXT_ID_REST_MIN);
                if (minStr.Contains("?????"))
                {
                    byte[] buffer = new byte[] { 0xE5, 0x88, 0x86 };
                    minStr = System.Text.Encoding.UTF8.GetString(buffer);
                }

                // The bracketed hex codes are UILabel color tags around the numbers; D2 pads 5 to
                // 05, and the two line breaks separate this line from infoString.
                info = infoStr + " [ff047d]" + hour.ToString( "D2" ) + hourStr +
                    min.ToString( "D2" ) + minStr + "[362e2b]\n\n";
            }
			infoText.text = info + m_InfoString;
		}

	}

	/// <summary>
	/// 残り時間のカウントをとめる
	/// </summary>
	public void SetRestTimeZero()
	{
		// Writes a zero-minute line once, with no hour part; it changes neither restSecond nor the
		// state, so in LOOP the next frame's _UpdateInfoText overwrites it.
		if (m_WindowObj != null)
		{
			UILabel infoText = m_WindowObj.transform.Find( "scroll_panel/scroll_grid/text" ).GetComponent< UILabel >();
			string info = string.Empty;
			
			int min = 0;

            string infoStr = TextData.GetTextByID(TEXT_ID_REST_INFO);
            if (infoStr.Contains("?????"))
            {
                byte[] buffer = new byte[] { 0xE8, 0xBF, 0x98, 0xE5, 0x89, 0xA9 };
                infoStr = System.Text.Encoding.UTF8.GetString(buffer);
            }

            string minStr = TextData.GetTextByID(TEXT_ID_REST_MIN);
            if (minStr.Contains("?????"))
            {
                byte[] buffer = new byte[] { 0xE5, 0x88, 0x86 };
                minStr = System.Text.Encoding.UTF8.GetString(buffer);
            }

            // min is appended without D2, so it shows as 0 rather than 00.
            info = infoStr + " [ff047d]" + min + minStr + "[362e2b]\n\n";
			infoText.text = info + m_InfoString;
		}
	}

	/// <summary>
	/// 値をリセットする
	/// </summary>
	private void _ResetValue()
	{
		// restSecond is not cleared, so a reopen shows the last value unless the caller sets it
		// again.
		this.m_State = MaintenanceManager.EMaintenanceState.eSTATE_MAINTENANCE_NONE;
		this.m_Time = 0.0f;		
		this.m_TitleString = string.Empty;
		this.m_InfoString = string.Empty;
	}
	
	//	=============================================================
	//	=============================================================
	//	Unity method
	//	=============================================================
	//	=============================================================
	// アクティブになった時（起動時）
	// Update直前
	void Awake()
	{
		// Makes the first OpenMaintenanceWindow call accepted.
		this._ResetValue();
	}
	
	// 生成完了時
	// 初回のUpdateの直前に処理
	void Start()
	{
		// Caches this component as the static instance when it sits on the named object.
		MaintenanceManager.Instance();

		// A scene object named fadePanel has to exist; the window is parented under it.
		Transform topTransform = GameObject.Find( "fadePanel" ).transform;
        // Loaded through GameLoader and kept hidden until the first open.
        m_WindowObj = GameLoader.Instance().AssetLoadObject("_PERMANENT/UI/prefab/" + UI_RESOURCE_NAME, topTransform, UI_RESOURCE_NAME);
		m_WindowObj.SetActive( false );
	}
	
	// 更新
	void Update()
	{
		// Runs the current state's per-frame step, then advances m_Time.
		this._UpdateState();
	}
}
