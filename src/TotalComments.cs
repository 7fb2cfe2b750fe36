using System;
using UnityEngine;

/// <summary>
/// The end screen's comments on a run: each comment is earned from a score and a star count, and the
/// last earned one in the list is the one given, so the list goes from the lowest to the highest.
/// </summary>
public class TotalComments : MonoBehaviour
{
    [Serializable]
    public class Comment
    {
        public int minScore;
        public int minStars;
        public string text;
    }

    public Comment[] comments = new Comment[0];

    /// <summary>
    /// The comment for the score and the stars, or an empty text when none is earned.
    /// </summary>
    public string GetText(int finalScore, int starCount)
    {
        string text = string.Empty;
        foreach (Comment comment in comments)
        {
            if (finalScore >= comment.minScore && starCount >= comment.minStars)
            {
                text = comment.text;
            }
        }
        return text;
    }
}
