using System;
using UnityEngine;
using System.Text;

public static class TextConverting 
{
	//converts original string to 64-string version
	public static string EncodeTo64(string toEncode)
	{
		// Round-trips any string via UTF-8 bytes.
		byte[] toEncodeAsBytes = System.Text.Encoding.UTF8.GetBytes(toEncode);
		string returnValue = System.Convert.ToBase64String(toEncodeAsBytes);
		return returnValue;
	}


    //converts base64-string version to pure version
	public static string DecodeFrom64(string toDecode)
	{
		// Throws FormatException if the input is not valid base64.
		byte[] encodedDataAsBytes = System.Convert.FromBase64String(toDecode);
		string returnValue = System.Text.Encoding.UTF8.GetString(encodedDataAsBytes);
		return returnValue; 
	}

}
