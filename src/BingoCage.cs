/*
 * Holds the shuffled ball order for a round and hands out balls one at a time. NewRound fills
 * Balls with the values 0 to ballCount-1, shuffles them, and resets the draw index and clock.
 * DrawNextBall then returns the balls in order until CanDrawMoreBall is false.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BingoCage : MonoBehaviour
{
    public byte[] Balls;
    public byte NextBallIndex;
    public float GameElapsedTime;
    public float BallDrawSpeed = 3f;

    void Update()
    {
        // Counts the time since NewRound or StartRound, each of which resets it to zero.
        GameElapsedTime += Time.deltaTime;
    }

    public void NewRound(int ballCount, float ballDrawSpeed)
    {
        Balls = new byte[ballCount];
        for (byte i = 0; i < ballCount; i++)
        {
            Balls[i] = i;
        }

        Shuffle(20);
        NextBallIndex = 0;
        GameElapsedTime = 0f;
        BallDrawSpeed = ballDrawSpeed;
    }

    public void StartRound()
    {
        GameElapsedTime = 0f;
    }

    public void Shuffle(int count)
    {
        if (Balls.Length <= 1)
            return;
        
        int originalCount = Balls.Length;
        List<byte> totalList = new List<byte>();
        totalList.AddRange(Balls);

        List<byte> shuffledList;
        System.Random random = new System.Random((int)DateTime.Now.Ticks);

        // Each pass moves randomly picked elements, without repeats, into a new list, so every
        // pass gives a full permutation; NewRound runs 20 passes.
        for (int i = 0; i < count; i++)
        {
            shuffledList = new List<byte>();
            while (totalList.Count > 0)
            {
                var index = random.Next(0, totalList.Count);
                var value = totalList[index];
                totalList.RemoveAt(index);
                shuffledList.Add(value);
            }
            totalList = shuffledList;
        }
        // rebuild Balls
        if (originalCount != totalList.Count)
        {
            // This can NOT happend!
            throw new System.Exception("Inconsistent balls count after shuffled.");
        }
        Balls = totalList.ToArray();
    }

    public byte DrawNextBall(float deltaTime)
    {
        if (NextBallIndex >= Balls.Length)
        {
            throw new System.Exception("Try to draw more balls that initialized.");
        }
        // Returns the ball at the current index and then advances it; for example, after three
        // draws NextBallIndex is 3.
        return Balls[NextBallIndex++];
    }

    public bool CanDrawMoreBall()
    {
        return NextBallIndex < Balls.Length && Balls.Length > 0;
    }
}
