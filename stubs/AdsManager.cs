// Stand-in for the ads and leaderboard service: it keeps the score it is given per board and prints it.
using System.Collections.Generic;

public class AdsManager
{
    public static AdsManager Instance = new AdsManager();

    public Dictionary<int, int> scores = new Dictionary<int, int>();

    public virtual void UploadScore(int board, int score)
    {
        scores[board] = score;
        System.Console.WriteLine("Leaderboard " + board + ": " + score);
    }
}
