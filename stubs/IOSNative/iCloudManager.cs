// Stand-in for the iOS Native plugin's iCloud key-value store (iCloudManager, iCloudData):
// each key is a file under <persistentDataPath>/cloud/icloud/.
using System;
using System.IO;
using UnityEngine;

public class iCloudManager : MonoBehaviour
{
    public static event Action<ISN_Result> OnCloundInitAction;
    public static event Action<iCloudData> OnCloudDataReceivedAction;

    private static string KeyPath(string key)
    {
        return Path.Combine(Application.persistentDataPath, "cloud", "icloud", key);
    }

    public void init()
    {
        Console.WriteLine("iCloud: init");
        if (OnCloundInitAction != null)
        {
            OnCloundInitAction(new ISN_Result(true));
        }
    }

    public void setData(string key, byte[] data)
    {
        string path = KeyPath(key);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, data);
        Console.WriteLine("iCloud: setData " + key + " (" + data.Length + " bytes)");
    }

    public void requestDataForKey(string key)
    {
        string path = KeyPath(key);
        byte[] bytes = File.Exists(path) ? File.ReadAllBytes(path) : null;
        Console.WriteLine("iCloud: requestDataForKey " + key + (bytes == null ? " (no data)" : " (" + bytes.Length + " bytes)"));
        if (OnCloudDataReceivedAction != null)
        {
            OnCloudDataReceivedAction(new iCloudData(key, bytes));
        }
    }
}

/// <summary>
/// The value kept under one iCloud key; bytesValue is null when the key holds nothing.
/// </summary>
public class iCloudData
{
    public iCloudData(string key, byte[] bytes)
    {
        this.key = key;
        bytesValue = bytes;
    }

    public string key { get; private set; }

    public byte[] bytesValue { get; private set; }

    public bool IsEmpty
    {
        get { return bytesValue == null || bytesValue.Length == 0; }
    }
}
