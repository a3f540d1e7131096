// Stand-in for the Android reading app that embeds the game (not the app itself): Unity's player
// bridge, and the app's activity answering the scripts' calls from a book in a small text file.
using System;
using System.Collections.Generic;
using System.IO;
using com.unity3d.player;
using UnityEngine;

namespace com.unity3d.player
{
    public class UnityPlayer
    {
        public static object currentActivity;

        public static void UnitySendMessage(string obj, string method, string message) =>
            GameObject.Find(obj)?.SendMessage(method, message);
    }
}

// The book file: its name, its type ("试用" for a trial), its trial end, then a line a page of
// comma-separated words (blank for a page without words). The cover is the PNG beside it of the
// same name. No payment is ever granted here.
public class ReaderActivity
{
    readonly string[] book;
    readonly string cover;
    public int page = 1;
    public bool listening;
    // What the game asked of the app besides the book's content.
    public readonly List<string> asked = new List<string>();

    public ReaderActivity(string path)
    {
        book = File.ReadAllLines(path);
        cover = Path.ChangeExtension(path, ".png");
    }

    public void speech_start() => listening = true;
    public void speech_stop() => listening = false;

    // Name, type, current page, trial end, word count of the page two on.
    public string[] bookInfo() => new[] { book[0], book[1], page.ToString(), book[2], popTexts(page + 2).Length.ToString() };

    public string[] popTexts(int page) => page > 0 && page + 2 < book.Length
        ? book[page + 2].Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
        : new string[0];

    // The page itself when it has words, else the next one that has, else -100.
    public int checkPage(int page)
    {
        asked.Add("checkPage");
        for (int p = page; p + 2 < book.Length; p++)
            if (popTexts(p).Length > 0)
                return p;
        return -100;
    }

    public void nextPage(int page) => this.page = page;
    public byte[] bookIcon() => File.ReadAllBytes(cover);
    public void reBackTostore() => Ask("reBackTostore: back to the store");
    public void reBackPay() => Ask("reBackPay: to payment, none granted");

    void Ask(string what)
    {
        asked.Add(what.Split(':')[0]);
        Console.WriteLine(what);
    }

    // The recogniser: heard text goes to the game only while it listens.
    public void hear(string text)
    {
        if (listening)
            UnityPlayer.UnitySendMessage("Main Camera", "speech", text);
    }
}
