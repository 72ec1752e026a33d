/// <summary>
/// An object whose data is saved into a file and read back by ISaveIntoFileExtension
/// (serialize, deserialize, deleteFile). serializableData must be BinaryFormatter-serializable.
/// </summary>
public interface ISaveIntoFile
{
    string getFilePath();

    object serializableData { get; set; }
}
