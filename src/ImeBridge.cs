/*
 * Wraps a native library's exported functions for a keyboard hook, input and shortcut modes, and
 * window handles, and keeps the message IDs that library reports. Start has to run first and
 * succeed. It initializes the library with a string from ResourceLookup, requires Start6Ten to
 * report success, then installs the hook and copies six message IDs into public fields for callers
 * to read. Stop removes the hook. The other instance methods forward one value each to the
 * matching import, and the two Chk6Ten handle methods also switch that mode on or off around the
 * handle.
 */
using System;
using System.Runtime.InteropServices;

//DLL設定クラス
public sealed class ImeBridge
{
	//インポートメソッド定義
	[DllImport("BelneDorDll.dll", EntryPoint = "SetHook", CallingConvention = CallingConvention.Cdecl)]
	public static extern int SetHook();
	[DllImport("BelneDorDll.dll", EntryPoint = "ResetHook", CallingConvention = CallingConvention.Cdecl)]
	public static extern int ResetHook();
	[DllImport("BelneDorDll.dll", EntryPoint = "ChgInputMode", CallingConvention = CallingConvention.Cdecl)]
	public static extern int ChgInputMode(int mode);
	[DllImport("BelneDorDll.dll", EntryPoint = "GetMesID", CallingConvention = CallingConvention.Cdecl)]
	public static extern int GetMesID();
	[DllImport("BelneDorDll.dll", EntryPoint = "GetMesID2", CallingConvention = CallingConvention.Cdecl)]
	public static extern int GetMesID2();
	[DllImport("BelneDorDll.dll", EntryPoint = "GetMesID3", CallingConvention = CallingConvention.Cdecl)]
	public static extern int GetMesID3();
	[DllImport("BelneDorDll.dll", EntryPoint = "SetHandle", CallingConvention = CallingConvention.Cdecl)]
	private static extern void SetHandle(System.IntPtr hand);
	[DllImport("BelneDorDll.dll", EntryPoint = "SetKanji", CallingConvention = CallingConvention.Cdecl)]
	public static extern void SetKanji(int ikanji);
	[DllImport("BelneDorDll.dll", EntryPoint = "KeyEnable", CallingConvention = CallingConvention.Cdecl)]
	public static extern void KeyEnable(int flag);
	[DllImport("BelneDorDll.dll", EntryPoint = "SetHitaiou", CallingConvention = CallingConvention.Cdecl)]
	public static extern void SetHitaiou(int iVal);
	[DllImport("BelneDorDll.dll", EntryPoint = "SetTarget", CallingConvention = CallingConvention.Cdecl)]
	public static extern void SetTarget(System.IntPtr hand);
	/// <summary>
	/// Unlike the other imports, this one names no calling convention, so the platform default
	/// applies. The string is marshalled as UTF-16 and the bool result as a four-byte Win32 BOOL.
	/// </summary>
	[DllImport("BelneDorDll.dll", EntryPoint = "SetStart", CharSet = CharSet.Unicode)]
	public static extern bool SetStart(string sStart);
	[DllImport("BelneDorDll.dll", EntryPoint = "SetMode", CallingConvention = CallingConvention.Cdecl)]
	public static extern void SetMode(int mode);
	[DllImport("BelneDorDll.dll", EntryPoint = "SetCustumFile", CallingConvention = CallingConvention.Cdecl)]
	public static extern void SetCustumFile(int sCustumfile);
	[DllImport("BelneDorDll.dll", EntryPoint = "ChgShortCutMode", CallingConvention = CallingConvention.Cdecl)]
	public static extern int ChgShortCutMode(int mode);
	[DllImport("BelneDorDll.dll", EntryPoint = "ChgChk6TenMode", CallingConvention = CallingConvention.Cdecl)]
	public static extern void ChgChk6TenMode(int mode);
	[DllImport("BelneDorDll.dll", EntryPoint = "GetMesIDChk6TenStart", CallingConvention = CallingConvention.Cdecl)]
	public static extern int GetMesIDChk6TenStart();
	[DllImport("BelneDorDll.dll", EntryPoint = "GetMesIDChk6TenEnd", CallingConvention = CallingConvention.Cdecl)]
	public static extern int GetMesIDChk6TenEnd();
	[DllImport("BelneDorDll.dll", EntryPoint = "GetMesIDChk6TenKey", CallingConvention = CallingConvention.Cdecl)]
	public static extern int GetMesIDChk6TenKey();
	[DllImport("BelneDorDll.dll", EntryPoint = "SetChk6TenHandle", CallingConvention = CallingConvention.Cdecl)]
	private static extern void SetChk6TenHandle(System.IntPtr hand);
	[DllImport("BelneDorDll.dll", EntryPoint = "Start6Ten", CallingConvention = CallingConvention.Cdecl)]
	public static extern bool Start6Ten();

	//ロード開始
	public bool Start()
	{

		//ライブラリの初期化
		if (!SetStart(ResourceLookup.qu(-2108973353)))
		{
			// Fails before any hook is set or any message ID is read, so the ID fields keep their
			// earlier values, which are zero on a new instance.
			return false;
		}
		//正常に処理が行われているかを確認
		if (!Start6Ten())
		{
			// At this point the library has accepted SetStart, but no hook is installed and
			// m_bInit has not been changed.
			return false;
		}
		//クラスのフラグを立てる
		m_bInit = true;

		//キーボードフックON処理
		SetHook();
		//メッセージIDの取得
		MessageId = GetMesID();				//IME設定変更
		MessageId2 = GetMesID2();				//IMEフォーカス変更
		MessageId3 = GetMesID3();				//キーボードフック中止
		// These three IDs belong to the Chk6Ten messages and are read only after Start6Ten has
		// succeeded.
		Chk6TenStartId = GetMesIDChk6TenStart();
		Chk6TenEndId = GetMesIDChk6TenEnd();
		Chk6TenKeyId = GetMesIDChk6TenKey();
		//クラスのフラグを立てる
		m_bInit = true;

		return true;
	}

	//終了処理
	public void Stop()
	{
		//キーボードフックOFF処理
		ResetHook();
		// Clears the flag that Start sets, whatever ResetHook returns.
		m_bInit = false;
	}

	//個別の関数処理
	public void ApplyMode(int iMode)
	{
		SetMode(iMode);
	}

	public void ApplyKanji(int iKanji)
	{
		SetKanji(iKanji);
	}

	/// <summary>
	/// Records the mode before forwarding it, and returns the library's result unchanged.
	/// </summary>
	public int SwitchInputMode(int iMode)
	{
		//保存
		m_iInputMode = iMode;

		//キーボードモードのフック設定
		return ChgInputMode(iMode);
	}

	/// <summary>
	/// The library's int result is discarded here, unlike in SwitchInputMode.
	/// </summary>
	public void ApplyShortCut(int iMode)
	{
		ChgShortCutMode(iMode);
	}

	public void AttachHandle(System.IntPtr pImeHandle)
	{
		//DLLにハンドル値をセット
		SetHandle(pImeHandle);
	}

	public void DetachHandle(System.IntPtr pImeHandle2)
	{
	}

	public void EnableKeys(int flag)
	{
		KeyEnable(flag);
	}

	public void ApplyHitaiou(int iVal)
	{
		SetHitaiou(iVal);
	}

	public void AttachChk6TenHandle(System.IntPtr pImeHandle2)
	{
		//DLLにハンドル値をセット
		SetChk6TenHandle(pImeHandle2);
		// The handle is passed first and mode 1 second; DetachChk6TenHandle undoes these two steps
		// in reverse order.
		ChgChk6TenMode(1);
	}

	public void DetachChk6TenHandle()
	{
		// Mode 0 is sent before the handle is cleared to IntPtr.Zero, the reverse of
		// AttachChk6TenHandle.
		ChgChk6TenMode(0);
		SetChk6TenHandle(System.IntPtr.Zero);
	}

	public void ClearTarget(int iVal)
	{
	}

	public void AssignTarget(System.IntPtr pTargetHandle)
	{
		//フォーカスハンドルをセット
		SetTarget(pTargetHandle);
	}

	public void ApplyCustomFile(int sCustumfile)
	{
		SetCustumFile(sCustumfile);
	}

	//メンバー
	private bool m_bInit;
	/// <summary>
	/// Last value given to SwitchInputMode, or zero until it is called.
	/// </summary>
	private int m_iInputMode;	//入力モード
	public int MessageId;			//IME情報変更
	public int MessageId2;		//IMEフォーカス変更
	public int MessageId3;		//キーボードフック中止
	/// <summary>
	/// Filled by Start from the three Chk6Ten message queries, and zero until Start succeeds.
	/// </summary>
	public int Chk6TenStartId;
	public int Chk6TenEndId;
	public int Chk6TenKeyId;
}
