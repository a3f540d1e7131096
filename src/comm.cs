/*
 * Static state shared by every script; it outlives SceneManager.LoadScene, so page, score and
 * timer carry from one round into the next.
 */
using UnityEngine;

public static class comm 
{
    public static int pageID;
    public static int trialEnd;
    public static string BookName="bookName";
    public static string btype="1";
    public static int wordCount;
    public static int delWord;
    public static int useTime;
    public static string nextPageWord ="1";
    public static bool gameActive;
    public static int score;
    /// <summary>
    /// A value of -100 or less means checkPage found no page; callers test contentPage &gt; -100.
    /// </summary>
    public static int contentPage=-100;
    public static string[] popTextS;
    public static byte[] bookIcon;
}
