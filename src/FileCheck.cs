/*
 * Holds static timestamp strings and a shared list of strings; recordDate has an empty body, so
 * calling it changes nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class FileCheck : MonoBehaviour {

	public static string actions = "9/21/2017 10:02:03 PM";
	public static string names = "4/4/2017 5:04:15 PM";
	public static string items = string.Empty;
	public static string trophies = "9/29/2017 2:26:39 PM";

	public static List<string> dates = new List<string> ();

	public static void recordDate(string filePath, string fileToRecord, string str){
	}
}
