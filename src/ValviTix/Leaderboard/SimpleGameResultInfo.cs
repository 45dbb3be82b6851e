/*
 * Holds one game result record with identifiers, score, level, generic slots, coordinates and
 * locale. Its setters keep the timestamp after or at MinDateTime and keep the name and locale
 * strings non-null.
 */
using System;
using UnityEngine;


namespace ValviTix.Leaderboard
{
	public class SimpleGameResultInfo
	{
		private DateTime _timeStamp = MinDateTime;
		private string _userName= string.Empty;
		private string _locale = string.Empty;
		
		/// <summary>
		/// This field is public, static and not readonly, so any code can move the floor.
		/// _timeStamp copies it as each instance is created.
		/// </summary>
		public static DateTime MinDateTime = new DateTime(1753, 1, 1);
		
		public Guid AppId { get; set; }
		public int GameMode { get; set; }
		public DateTime TimeStamp 
		{ 
			get { return _timeStamp; }
			// A value equal to or earlier than MinDateTime, such as DateTime.MinValue, is stored
			// as MinDateTime itself.
			set { _timeStamp = (value.CompareTo(MinDateTime) > 0) ? value : MinDateTime; }
		}
		public Guid GameSessionId { get; set; }
		public bool IsGameOver { get; set; }
		public Guid UserId { get; set; }
		public string UserName 
		{ 
			get { return _userName; }
			// A null name is stored as an empty string, so the getter never returns null, and
			// Locale works the same way.
			set { _userName = (value == null) ? string.Empty : value; }
		}
		public int Score { get; set; }
		public int Level { get; set; }
		public Guid Guid1 { get; set; }
		public Guid Guid2 { get; set; }
		public int Value1 { get; set; }
		public int Value2 { get; set; }
		public int Value3 { get; set; }
		public int Value4 { get; set; }
		public int Value5 { get; set; }
		public double Latitude { get; set; }
		public double Longitude { get; set; }
		public string Locale 
		{ 
			get { return _locale; }
			set { _locale = (value == null) ? string.Empty : value; }
		}
		
		public override string ToString()
		{
			// The trailing newline lets several results be concatenated one per line.
			return string.Format("UserName={0} TimeStamp={1} Level={2} Score={3}\n", UserName, TimeStamp, Level, Score);
		}
	}
}
