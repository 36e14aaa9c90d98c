using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using UnityEngine;
using BraroLia;

/// <summary>
/// Loads each data book from the cloud at url + book id, or from the file StreamingAssets/id.json
/// when the cloud can't be had. A book is a JSON object of sheets, each an array of rows. Listeners
/// hear each book, then CLOUD_LOADED is sent.
/// </summary>
public class LANRIDORCloud : MonoBehaviour
{
    public string url;
    public string[] books;

    private static Dictionary<string, JObject> loadedBooks = new Dictionary<string, JObject>();
    private static Action<string, bool> onLoad;

    private void Start()
    {
        using (HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(3) })
        {
            foreach (string id in books)
            {
                bool fromCloud = true;
                try
                {
                    loadedBooks[id] = JObject.Parse(client.GetStringAsync(url + id).Result);
                }
                catch (Exception)
                {
                    fromCloud = false;
                    string path = Path.Combine(Application.streamingAssetsPath, id + ".json");
                    if (File.Exists(path))
                        loadedBooks[id] = JObject.Parse(File.ReadAllText(path));
                    else
                        loadedBooks.Remove(id);
                }

                if (onLoad != null)
                    onLoad(id, fromCloud);
            }
        }
        LANRIDOREventManager.TriggerEvent(LANRIDOREvent.CLOUD_LOADED);
    }

    /// <summary>
    /// The sheet's rows, each row's fields set to T's public fields, or null where the book or the
    /// sheet is missing.
    /// </summary>
    public static T[] ReadSheet<T>(string bookId, string sheet)
    {
        JObject book;
        JToken rows;
        if (!loadedBooks.TryGetValue(bookId, out book) || !book.TryGetValue(sheet, out rows))
            return null;
        return rows.ToObject<T[]>();
    }

    public static void AddOnLoadListener(Action<string, bool> listener)
    {
        onLoad += listener;
    }

    public static void RemoveOnLoadListener(Action<string, bool> listener)
    {
        onLoad -= listener;
    }
}
