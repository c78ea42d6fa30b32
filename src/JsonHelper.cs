/*
 * Lets JsonUtility read and write a top-level JSON array by placing it in an object whose single
 * field is named array.
 */
using UnityEngine;

public class JsonHelper {
    [System.Serializable]
    private class Wrapper<T> {
        public T[] array;
    }

    public static T[] getJsonArray<T>(string json) {
        string newJson = "{ \"array\": " + json + "}";
        var wrapper = JsonUtility.FromJson<Wrapper<T>>(newJson);
        return wrapper.array;
    }

    public static string arrayToJson<T>(T[] array) {
        var wrapper = new Wrapper<T> {
            array = array
        };
        return JsonUtility.ToJson(wrapper);
    }
}
