/*
 * Builds the game's HTTP request URLs as compile-time constants by appending fixed paths to one
 * private server address.
 */
using UnityEngine;

public class NetConfig 
{
	/// <summary>
	/// Http请求
	/// </summary>
	private const string HTTPSERVER = "http://www.game-server.example";
	public const string FASTLOGIN = HTTPSERVER + "/index.php?/Api/getUserInfo";
	public const string BUYPLOT = HTTPSERVER + "/index.php?/Api/updateMax";
	public const string Test = HTTPSERVER + "/notify_url.php";
}
