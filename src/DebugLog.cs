/*
 * Static logging helpers: each call wraps its work in a closure passed to
 * SystemManager.mainThreadCall, which writes to the Unity console only in debug builds and filters
 * by a Category bit mask. In other builds, errors become CrittercismAndroid breadcrumbs. A nested
 * MeasureTimer records Stopwatch lap ticks and formats them as CSV.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Diagnostics;
using System;


public static class DebugLog {
	
	/// <summary>
	/// Bit flags that can be combined with OR; ALL sets the low 16 bits and so covers every flag.
	/// </summary>
	public enum Category{
		NONE 					= 0,
		NETWORK				= 1 << 0,		// 通信
		IO						= 1 << 1,		// 入出力
		SYSTEM					= 1 << 2,		// システム
		GAME					= 1 << 3,		// ゲーム
		ALL 					= 0x0000ffff,	// すべて
	}

	// 変数定義
	//************************************************
	private const Category c_m_PrintCategory = Category.ALL;
 
	//================================================
	// ログ（通常）
	//------------------------------------------------
	public static void Print(object message, Category category = Category.ALL){
		SystemManager.mainThreadCall (() => {
			if ( UnityEngine.Debug.isDebugBuild )
			{
				// Logs only if the category shares a bit with c_m_PrintCategory: with the mask at
				// ALL, NETWORK gives 1 & 0xffff = 1 and is printed, while NONE gives 0 and never
				// is.
				if( ((int)category & (int)c_m_PrintCategory) > 0 ){
					UnityEngine.Debug.Log(message);
				}
			}
		});
	}
	
	public static void PrintError(object message, Category category = Category.ALL){
		SystemManager.mainThreadCall (() => {
			if (UnityEngine.Debug.isDebugBuild) {
				if( ((int)category & (int)c_m_PrintCategory) > 0 ){
					UnityEngine.Debug.LogError(message);
				}
			} else {
				// Outside debug builds the category is ignored and the error text is left as a
				// breadcrumb.
				CrittercismLeaveBreadcrumb(message.ToString());
			}
		});
	}
	
	
	//================================================
	// ログ（printファイル出力）
	//------------------------------------------------
	public static void  PrintHtml( object message , string fileName , bool convertHtml = true ){
		
	}
	
	
	
	//================================================
	// ログ（Dump）
	//------------------------------------------------
	public static void  VarDump( object obj  , int maxRecursion = 5 ,string name = "object" , bool baseClassField = false){
		
	}
	
	public static void VarDumpHtml( object obj  ,string fileName = "VarDump" , int maxRecursion = 5 ,string name = "object" ,bool baseClassField = false) {
		
	}
	public static int CRITTERCISM_BREADCRUMB_TEXT_MAX= 140;
	public static void CrittercismLogHandledException(Exception e){
		SystemManager.mainThreadCall (() => {
			// Reported to CrittercismAndroid in every build, but echoed to the console only in
			// debug builds.
			CrittercismAndroid.LogHandledException(e);
			if (UnityEngine.Debug.isDebugBuild)
			{
				UnityEngine.Debug.LogException(e);
			}
		});
	}
	
	public static void CrittercismLeaveBreadcrumb(string s){
		SystemManager.mainThreadCall (() => {
			CrittercismAndroid.LeaveBreadcrumb(s);
			if( UnityEngine.Debug.isDebugBuild ){
				UnityEngine.Debug.Log("CrittercismLeaveBreadcrumb:"+s);
			}
		});
	}
	//================================================
	// 時間を取るクラス
	//------------------------------------------------
	public class MeasureTimer{
		private Stopwatch stopWatch = new Stopwatch();
		private List<long> ticks = new List<long> ();
		private long totalTicks = 0;

		public MeasureTimer(){
		
		}

		public void Start(){
			stopWatch.Start ();
		}

		public void Stop(){
			stopWatch.Stop ();
			// The stopwatch is not reset between laps, so ElapsedTicks keeps growing; subtracting
			// the previous total isolates this lap, e.g. 250 elapsed after 100 records 150.
			ticks.Add (stopWatch.ElapsedTicks - totalTicks);
			totalTicks = stopWatch.ElapsedTicks;
		}

		/// <summary>
		/// One CSV row per lap (number, lap seconds, running total, total divided by lap count),
		/// converted with Stopwatch.Frequency; with no laps only the header is returned.
		/// </summary>
		public string Log(){
			string outText = "COUNT,NOW,TOTAL,AVERAGE"+"\n";

			long totalNumTicks=0;

			for (int i=0; i<ticks.Count; i++) {
				totalNumTicks = totalNumTicks +ticks[i];
				double numSec = (double)ticks[i] / (double) Stopwatch.Frequency;
				double totalNumSec = (double) totalNumTicks / (double) Stopwatch.Frequency;
				double averageNumSec = (double)totalNumSec/(double) (i+1);
				outText = outText+string.Empty+(i+1)+","+numSec+","+totalNumSec+","+averageNumSec+"\n";
			}

			return outText;
		}

		/// <summary>
		/// All three are cleared together so the next lap is measured from zero.
		/// </summary>
		private void Reset(){
			stopWatch.Reset ();
			ticks.Clear ();
			totalTicks = 0;
		}
	}




}
