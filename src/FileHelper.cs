using System;
using System.IO;
using System.Security.Cryptography;

public class FileHelper
{
	/// <summary>
	/// The file's MD5 as upper-case hex.
	/// </summary>
	public static string GetMD5(string path)
	{
		return Convert.ToHexString(MD5.HashData(File.ReadAllBytes(path)));
	}
}
