/*
 * Reads and writes JSON text on disk, passing it through SimpleXOREncryption's EncryptDecrypt
 * after reading and before writing. LoadData chains Load with Newtonsoft deserialisation, and
 * ToJson produces the text that Save expects.
 */
using UnityEngine;
using System.IO;
using Newtonsoft.Json;

public class JSONLoader
{

    public JSONLoader() {}

    public string Load(string filePath) {
        Debug.Log("[JL] Load");

        if(File.Exists(filePath)) {
            string jsonAsEncryptedString = File.ReadAllText(filePath);
            return SimpleXOREncryption.EncryptorDecryptor.EncryptDecrypt(jsonAsEncryptedString);
        } else {
            Debug.LogError("Cannot load game data!");
            // A missing file returns null, which LoadData turns into an empty result.
            return null;
        }
    }

    public void Save(string filePath, string dataAsJson) {
        Debug.Log("[JL] Save");
        string dataAsJsonEncrypted = SimpleXOREncryption.EncryptorDecryptor.EncryptDecrypt(dataAsJson);
        // WriteAllText replaces any existing file at this path.
        File.WriteAllText(filePath, dataAsJsonEncrypted);
    }

    public string ToJson<T>(T data) {
        return JsonConvert.SerializeObject(data);
    }

    public T LoadData<T>(string dataFilePath) {
        string file = Load(dataFilePath);
        if(file == null) {
            // For a reference type T the default is null, so callers must check the result before
            // use.
            return default(T);
        }
        return JsonConvert.DeserializeObject<T>(file);
    }

}
