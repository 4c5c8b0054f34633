/*
 * Static helpers that build strings for platform login and registration. They produce a
 * minute-resolution local timestamp, Base64 of a JSON array of arguments, and a short random
 * string. Two signature methods DES-encrypt pipe-joined fields under DESKey, each taking the time
 * from the caller and joining it last.
 */
using System;
using System.Collections;
using System.Text;
using UnityEngine;


public class PlatformsUlti
{
	private const string separator = "|";
	public const string DESKey = "XXXXXXXX";
	
	/// <summary>
	/// Format is yyyyMMddHHmm in local time, with every field after the year zero-padded to two
	/// digits.
	/// </summary>
	public static string CurrentTime()
	{
		//当前时间
		DateTime dt = DateTime.Now;
		string year =dt.Year.ToString();
		string month = dt.Month.ToString("00");
		string day = dt.Day.ToString("00");
		string hour = dt.Hour.ToString("00");
		string minute = dt.Minute.ToString("00");
		return year + month + day + hour + minute;
		
	}

	//平台名称
	public static string PlatformName
	{
		get
		{
			return "UC";
		}
	}

	//数据加密
	public static string ToTransData(params object[] args)
	{
		//ArrayList
		ArrayList list = new ArrayList();
		
		foreach (object o in args)
		{
			list.Add(o);
		}
		
		// Arguments stay in call order as a JSON array, and the Base64 of its UTF-8 bytes is
		// returned.
		string data = MiniJSON.jsonEncode(list);
		byte[] bytes = Encoding.UTF8.GetBytes(data);
		return Convert.ToBase64String(bytes);
	}
	//生成随机字符串
	public static string Str4Random()
	{
		
		// 要生成的随机字符串长度 
		int wishLength = 4;
		// 生成的字符范围
		string chars1 = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
		string chars2 = "0123456789";
		string chars = chars1 + chars2;
		
		StringBuilder sb = new StringBuilder(wishLength);
		// Each character is drawn uniformly from the 62 letters and digits; the int overload of
		// Random.Range excludes its upper bound.
		for (int i = 0; i < wishLength; i++)
		{
			int iRandNum = UnityEngine.Random.Range(0, chars.Length);
			char cTemp = chars[iRandNum];
			sb.Append(cTemp);
		}
		
		sb.Append(chars1[UnityEngine.Random.Range(0, chars1.Length)]);
		sb.Append(chars2[UnityEngine.Random.Range(0, chars2.Length)]);
		
		return sb.ToString().Substring(0, wishLength);
	}

	//数据签名
	//登入第二步
	public static string DESSgin(string time)
	{
		string gameid = "COINSAGA";
		string platformtype = PlatformName;
		// Plain text is game id, platform name and time, joined by the pipe separator.
		string plainText = gameid + separator + platformtype + separator + time;
		DESTool.MYDES mydes = new DESTool.MYDES();
		return mydes.Encrypt(plainText, DESKey);
	}

	//数据签名
	//注册（包含游戏角色）
	public static string DESSginRegister(string username,string login_id,string platformid,string time)
	{
		// A pipe inside any field would shift the fields seen by whoever decrypts the result.
		string plainText = username + separator + login_id + separator + platformid + separator + time;
		DESTool.MYDES mydes = new DESTool.MYDES();
		return mydes.Encrypt(plainText, DESKey);

		
	}
	
}
