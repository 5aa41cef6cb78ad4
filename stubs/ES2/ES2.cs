// Stand-in for Easy Save 2 (ES2): the file at the path is the save (relative paths under persistentDataPath); options such as "?encrypt=true" are accepted, nothing is encrypted.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class ES2
{
    static string FilePath(string identifier)
    {
        int q = identifier.IndexOf('?');
        return Path.Combine(Application.persistentDataPath, q < 0 ? identifier : identifier.Substring(0, q));
    }

    public static void Save<T>(T data, string identifier) =>
        File.WriteAllText(FilePath(identifier), Convert.ToString(data, CultureInfo.InvariantCulture));

    public static T Load<T>(string identifier) =>
        (T)Convert.ChangeType(File.ReadAllText(FilePath(identifier)), typeof(T), CultureInfo.InvariantCulture);

    public static void Delete(string identifier) => File.Delete(FilePath(identifier));
}
