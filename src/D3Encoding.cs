using UnityEngine;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

/* 
 * Defines a class that implements methods for encryption
 * and decryption in C#. 
 */
public class D3Encoding
{
	private static D3Encoding instance;
	
	private static string k1 = "1234567812345678";
	private static string k2 = "12345678123456781234567812345678";

	public static string Encrypt(string data)
	{
		
		if(String.IsNullOrEmpty(data))
			return String.Empty;
		
		string result = String.Empty;
		int index = 0;
		for(int i=0; i<data.Length; i++)
		{
			
			if(index>=k2.Length)
				index = 0;
			
			int num = (int)data[i];
			int newNum = num ^ (int)k2[index];
			result+= (char) newNum;
			index ++;
		}
		
		return result;
	}
	
	public static String Decrypt(string data)
	{
		if (String.IsNullOrEmpty(data))
			return String.Empty;
		
		string result = String.Empty;
		int index = 0;
		for(int i=0; i<data.Length; i++)
		{
			
			if(index>=k2.Length)
				index = 0;
			
			int num = (int)data[i];
			int newNum = num ^ (int)k2[index];
			result += (char) newNum;
			index ++;
			
		}
		
		return result;
	}
	
	
	/*
   * Performs 256-bit Rijndael encryption on an array of bytes
   * using a hard-coded key. The result is an array of encrypted bytes.
   */
	public static byte[] Encrypt(byte[] rawData)
	{
    	
		// Guard against encrypting null byte arrays.
		if (rawData == null) return null;
		
		Rijndael saa = Rijndael.Create();
		
		saa.Padding = PaddingMode.PKCS7;
		saa.IV = Encoding.ASCII.GetBytes(k1);
		saa.Key = Encoding.ASCII.GetBytes(k2);
		MemoryStream outputBytes = new MemoryStream();
		CryptoStream encStream = new CryptoStream(
			outputBytes,			// Output stream
			saa.CreateEncryptor(),	// Our encryptor
			CryptoStreamMode.Write);// Operating mode: Encrypt
		
		// Encrypt input array and store encrypted form in outputBytes.
		encStream.Write(rawData, 0 , rawData.Length);
		encStream.FlushFinalBlock();
		encStream.Close();
		
		byte[] returnBytes = outputBytes.ToArray();
		outputBytes.Close();
		return returnBytes;
		
       
	}   
	
	/*
   * Performs 256-bit Rijndael decryption on an array of bytes
   * using a hard-coded key. The result is an array of decrypted
   * elements.
   */
	public static byte[] Decrypt(byte[] rawData)
	{
		
		// Guard against decrypting null and too short byte arrays.
		if (rawData == null) return null;
		if (rawData.Length < 8) 
			throw new ArgumentException("Invalid input data");;
		
		Rijndael saa = Rijndael.Create();
		
		saa.Padding = PaddingMode.PKCS7;
		saa.IV = Encoding.ASCII.GetBytes(k1);
		saa.Key = Encoding.ASCII.GetBytes(k2);
		MemoryStream outputBytes = new MemoryStream();
		CryptoStream encStream = new CryptoStream(
			outputBytes,			// Output stream
			saa.CreateDecryptor(),	// Our decryptor
			CryptoStreamMode.Write);// Operating mode: Decrypt
		
		// Decrypt input array and store decrypted form in outputBytes.
		encStream.Write(rawData, 0 , rawData.Length);
		encStream.FlushFinalBlock();
		encStream.Close();
		
		byte[] returnBytes = outputBytes.ToArray();
		outputBytes.Close();
		return returnBytes;
	}
}
