using System.Collections.Generic;
using UnityEngine;

namespace CaptureTheDot
{
	/// <summary>
	/// One dot of the Capture the Coins board: its sprite, its row and column, whether it is blocked
	/// and whether the coin sits on it.
	/// </summary>
	public class Dot
	{
		public SpriteRenderer dotSprite;
		public int rowID;
		public int columnID;
		public bool isBlocked;
		public bool isTargetDot;

		public Dot(SpriteRenderer dotSprite, int rowID, int columnID, bool isBlocked)
		{
			this.dotSprite = dotSprite;
			this.rowID = rowID;
			this.columnID = columnID;
			this.isBlocked = isBlocked;
		}
	}

	/// <summary>
	/// The dots in a straight line from the coin to the board's edge, nearest first.
	/// </summary>
	public class DotMovePath
	{
		public List<Dot> DirectionalDots;

		public DotMovePath(List<Dot> directionalDots)
		{
			DirectionalDots = directionalDots;
		}

		public int PathLength
		{
			get { return DirectionalDots.Count; }
		}

		/// <summary>
		/// True when any dot on the way to the edge is blocked.
		/// </summary>
		public bool isPathBlocked
		{
			get { return DirectionalDots.Exists(d => d.isBlocked); }
		}

		/// <summary>
		/// How many open dots come before the first blocked one.
		/// </summary>
		public int initialUnBlockedDotsCount
		{
			get
			{
				int count = 0;
				while (count < DirectionalDots.Count && !DirectionalDots[count].isBlocked)
				{
					count++;
				}
				return count;
			}
		}
	}

	public static class ListExtensions
	{
		/// <summary>
		/// Shuffles the list in place.
		/// </summary>
		public static void Shuffle<T>(this IList<T> list)
		{
			for (int i = list.Count - 1; i > 0; i--)
			{
				int j = Random.Range(0, i + 1);
				T value = list[i];
				list[i] = list[j];
				list[j] = value;
			}
		}
	}
}
