using UnityEngine;
using System.IO;
using System.Runtime.InteropServices;

public class DataManager : MonoBehaviour
{
    //Fields
    private struct Data
    {
        //score
        public int HighScore;

        //chocolate cookie
        public int TotalChocoCookie;

        //music toggles
        public bool bIsMusicMuted;
        /// <summary>
        /// Each bool marshals as a 4-byte value by default, so the struct is 24 bytes: two ints of
        /// 4 bytes plus four bools of 4 bytes.
        /// </summary>
        public bool bIsSFXMuted;

        //skip tutorial
        public bool bIsSkipTutorial;

        //new evolution skin?
        public bool bHasNewEvolution;

        //Constructor
        public Data(int newhighScore, int newTotalChocoCookie, bool newb_IsMusicMuted, bool newb_IsSFXMuted, bool newb_IsSkipTutorial, bool newb_HasNewEvolution)
        {
            // Every field is assigned because a struct constructor must set all fields before it
            // returns.
            this.HighScore = newhighScore;
            this.TotalChocoCookie = newTotalChocoCookie;
            this.bIsMusicMuted = newb_IsMusicMuted;
            this.bIsSFXMuted = newb_IsSFXMuted;
            this.bIsSkipTutorial = newb_IsSkipTutorial;
            this.bHasNewEvolution = newb_HasNewEvolution;
        }
    };

    //private
    private static DataManager s_readWriter;  //singleton
    /// <summary>
    /// This name is used to build SaveDirectory and also as the suffix that ValidateDirectory trims
    /// off, so both must end with the same text.
    /// </summary>
    static string s_fileName = "SaveData.bin";  //fileName

    /// <summary>
    /// Starts as a fresh game with zero score and cookies and every flag off, until Load replaces
    /// it.
    /// </summary>
    private Data m_data = new Data(0, 0, false, false, false, false); //struct holding data
    /// <summary>
    /// Load reads exactly this array's length in bytes, so it must be sized by Initialize before
    /// Load is called.
    /// </summary>
    private byte[] m_dataInBytes; // byte array to save and load from file system

    public static DataManager Instance  //singleton
    {
        get
        {
            // This is null before any Awake has run and after OnDestroy, so callers must check for
            // null.
            return s_readWriter;
        }
    }

    // Use this for initialization
    void Awake()
    {
        // The last instance to run Awake becomes the shared instance; earlier ones are no longer
        // reachable through Instance.
        s_readWriter = this;    //singleton
    }

    //Unity Destroy()
    void OnDestroy()
    {
        // This clears the shared reference even when the object being destroyed is not the current
        // Instance.
        s_readWriter = null;    //singleton
    }

    //Unity Start()
    void Start()
    {

    }

    //Initializer
    public void Initialize()
    {
        // The size matches the marshalled struct (24 bytes), which is the count LoadData(ref
        // byte[]) reads from the file. If this is skipped, the array is null, the read fails, and
        // converting the bytes in Load throws.
        m_dataInBytes = new byte[Marshal.SizeOf(m_data)];
    }

    /// <summary>
    /// The Load/Save methods can use types : int, uint, float, string, double, char, decimal, byte, sbyte, byte array and char array
    /// Others, need to be serialized
    /// </summary>
    #region Load necessary files
    // <summary>
    // LOAD ===========================================================================================================================================================
    // </summary>
    /// <summary>
    /// loading with int type
    /// </summary>
    public void LoadData(ref int dataToReplace, string fileDir)
    {
        try
        {
            // A missing file leaves the caller's value unchanged. Only an exception resets it to
            // zero.
            if (File.Exists(fileDir))    //check if file is valid
            {
                // FileMode.Open throws if the file disappears after the existence check; the catch
                // below handles that case.
                using (FileStream loadStream = File.Open(fileDir, FileMode.Open)) //open file
                {
                    using (BinaryReader loadReader = new BinaryReader(loadStream))  //open input stream
                    {
                        // This reads 4 bytes from the start of the file. A file shorter than that
                        // throws EndOfStreamException, which sets the value to 0.
                        dataToReplace = loadReader.ReadInt32(); //read from file
                        loadReader.Close(); //close file
                    }

                    loadStream.Close(); //close file stream
                    return;
                }
            }
            else if (File.Exists(fileDir) == false)   //when no file is found
            {
                Debug.Log("There is no save file!");
                return;
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
            // A read error resets the value to 0, so callers cannot tell a failed read from a
            // stored zero.
            dataToReplace = 0;
            return;
        }
    }

    /// <summary>
    /// loading with uint type
    /// </summary>
    public void LoadData(ref uint dataToReplace, string fileDir)
    {
        try
        {
            if (File.Exists(fileDir))    //check if file is valid
            {
                using (FileStream loadStream = File.Open(fileDir, FileMode.Open)) //open file
                {
                    using (BinaryReader loadReader = new BinaryReader(loadStream))  //open input stream
                    {
                        // This expects the 4 bytes written by SaveData(uint). Reading them through
                        // another overload reinterprets the same bits.
                        dataToReplace = loadReader.ReadUInt32(); //read from file
                        Debug.Log(dataToReplace);
                        loadReader.Close(); //close file
                    }

                    loadStream.Close(); //close file stream
                    return;
                }
            }
            else if (File.Exists(fileDir) == false)   //when no file is found
            {
                Debug.Log("There is no save file!");
                return;
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
            dataToReplace = 0;
            return;
        }
    }

    /// <summary>
    /// loading with long type
    /// </summary>
    public void LoadData(ref long dataToReplace, string fileDir)
    {
        try
        {
            if (File.Exists(fileDir))    //check if file is valid
            {
                using (FileStream loadStream = File.Open(fileDir, FileMode.Open)) //open file
                {
                    using (BinaryReader loadReader = new BinaryReader(loadStream))  //open input stream
                    {
                        // This reads 8 bytes, so a 4-byte file written by the int overload throws
                        // and the value becomes 0.
                        dataToReplace = loadReader.ReadInt64(); //read from file
                        Debug.Log(dataToReplace);
                        loadReader.Close(); //close file
                    }

                    loadStream.Close(); //close file stream
                    return;
                }
            }
            else if (File.Exists(fileDir) == false)   //when no file is found
            {
                Debug.Log("There is no save file!");
                return;
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
            dataToReplace = 0;
            return;
        }
    }

    /// <summary>
    /// loading with ulong type
    /// </summary>
    public void LoadData(ref ulong dataToReplace, string fileDir)
    {
        try
        {
            if (File.Exists(fileDir))    //check if file is valid
            {
                using (FileStream loadStream = File.Open(fileDir, FileMode.Open)) //open file
                {
                    using (BinaryReader loadReader = new BinaryReader(loadStream))  //open input stream
                    {
                        dataToReplace = loadReader.ReadUInt64(); //read from file
                        Debug.Log(dataToReplace);
                        loadReader.Close(); //close file
                    }

                    loadStream.Close(); //close file stream
                    return;
                }
            }
            else if (File.Exists(fileDir) == false)   //when no file is found
            {
                Debug.Log("There is no save file!");
                return;
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
            dataToReplace = 0;
            return;
        }
    }

    /// <summary>
    /// loading with float type
    /// </summary>
    public void LoadData(ref float dataToReplace, string fileDir)
    {
        try
        {
            if (File.Exists(fileDir))    //check if file is valid
            {
                using (FileStream loadStream = File.Open(fileDir, FileMode.Open)) //open file
                {
                    using (BinaryReader loadReader = new BinaryReader(loadStream))  //open input stream
                    {
                        // This reads 4 bytes as an IEEE single. Bytes written as an int come back
                        // as an unrelated float.
                        dataToReplace = loadReader.ReadSingle(); //read from file
                        Debug.Log(dataToReplace);
                        loadReader.Close(); //close file
                    }

                    loadStream.Close(); //close file stream
                    return;
                }
            }
            else if (File.Exists(fileDir) == false)   //when no file is found
            {
                Debug.Log("There is no save file!");
                return;
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
            dataToReplace = 0;
            return;
        }
    }

    /// <summary>
    /// loading with double type
    /// </summary>
    public void LoadData(ref double dataToReplace, string fileDir)
    {
        try
        {
            if (File.Exists(fileDir))    //check if file is valid
            {
                using (FileStream loadStream = File.Open(fileDir, FileMode.Open)) //open file
                {
                    using (BinaryReader loadReader = new BinaryReader(loadStream))  //open input stream
                    {
                        // This reads 8 bytes as an IEEE double.
                        dataToReplace = loadReader.ReadDouble(); //read from file
                        Debug.Log(dataToReplace);
                        loadReader.Close(); //close file
                    }

                    loadStream.Close(); //close file stream
                    return;
                }
            }
            else if (File.Exists(fileDir) == false)   //when no file is found
            {
                Debug.Log("There is no save file!");
                return;
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
            dataToReplace = 0;
            return;
        }
    }

    /// <summary>
    /// loading with bool type
    /// </summary>
    public void LoadData(ref bool dataToReplace, string fileDir)
    {
        try
        {
            if (File.Exists(fileDir))    //check if file is valid
            {
                using (FileStream loadStream = File.Open(fileDir, FileMode.Open)) //open file
                {
                    using (BinaryReader loadReader = new BinaryReader(loadStream))  //open input stream
                    {
                        // This reads one byte, and any nonzero byte counts as true.
                        dataToReplace = loadReader.ReadBoolean(); //read from file
                        Debug.Log(dataToReplace);
                        loadReader.Close(); //close file
                    }

                    loadStream.Close(); //close file stream
                    return;
                }
            }
            else if (File.Exists(fileDir) == false)   //when no file is found
            {
                Debug.Log("There is no save file!");
                return;
            }
        }
        catch (System.Exception e)
        {
            // Unlike the numeric overloads, a failure here leaves the caller's bool unchanged.
            Debug.Log(e);
        }
    }

    /// <summary>
    /// loading with char type
    /// </summary>
    public void LoadData(ref char dataToReplace, string fileDir)
    {
        try
        {
            if (File.Exists(fileDir))    //check if file is valid
            {
                using (FileStream loadStream = File.Open(fileDir, FileMode.Open)) //open file
                {
                    using (BinaryReader loadReader = new BinaryReader(loadStream))  //open input stream
                    {
                        // This decodes one character with the reader's default UTF-8 encoding, so
                        // it can consume more than one byte.
                        dataToReplace = loadReader.ReadChar(); //read from file
                        Debug.Log(dataToReplace);
                        loadReader.Close(); //close file
                    }

                    loadStream.Close(); //close file stream
                    return;
                }
            }
            else if (File.Exists(fileDir) == false)   //when no file is found
            {
                Debug.Log("There is no save file!");
                return;
            }
        }
        catch (System.Exception e)
        {
            // A failure leaves the caller's char unchanged.
            Debug.Log(e);
        }
    }

    /// <summary>
    /// loading with char[] type
    /// </summary>
    public void LoadData(ref char[] dataToReplace, string fileDir)
    {
        try
        {
            if (File.Exists(fileDir))    //check if file is valid
            {
                using (FileStream loadStream = File.Open(fileDir, FileMode.Open)) //open file
                {
                    using (BinaryReader loadReader = new BinaryReader(loadStream))  //open input stream
                    {
                        // The count comes from the array passed in, so the caller must pass an
                        // array of the expected length. A null array throws, and the error is only
                        // logged. ReadChars can return a shorter array at end of file.
                        dataToReplace = loadReader.ReadChars(dataToReplace.Length); //read from file
                        Debug.Log(dataToReplace);
                        loadReader.Close(); //close file
                    }

                    loadStream.Close(); //close file stream
                    return;
                }
            }
            else if (File.Exists(fileDir) == false)   //when no file is found
            {
                Debug.Log("There is no save file!");
                return;
            }
        }
        catch (System.Exception e)
        {
            // A failure leaves the caller's array unchanged.
            Debug.Log(e);
        }
    }

    /// <summary>
    /// loading with string type
    /// </summary>
    public void LoadData(ref string dataToReplace, string fileDir)
    {
        try
        {
            if (File.Exists(fileDir))    //check if file is valid
            {
                using (FileStream loadStream = File.Open(fileDir, FileMode.Open)) //open file
                {
                    using (BinaryReader loadReader = new BinaryReader(loadStream))  //open input stream
                    {
                        // This expects the length prefix that BinaryWriter writes before a string,
                        // so it only reads strings saved with SaveData(string).
                        dataToReplace = loadReader.ReadString(); //read from file
                        Debug.Log(dataToReplace);
                        loadReader.Close(); //close file
                    }

                    loadStream.Close(); //close file stream
                    return;
                }
            }
            else if (File.Exists(fileDir) == false)   //when no file is found
            {
                Debug.Log("There is no save file!");
                return;
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
            // A failed read yields an empty string, while a missing file leaves the old value
            // unchanged.
            dataToReplace = string.Empty;
            return;
        }
    }

    /// <summary>
    /// loading with decimal type
    /// </summary>
    public void LoadData(ref decimal dataToReplace, string fileDir)
    {
        try
        {
            if (File.Exists(fileDir))    //check if file is valid
            {
                using (FileStream loadStream = File.Open(fileDir, FileMode.Open)) //open file
                {
                    using (BinaryReader loadReader = new BinaryReader(loadStream))  //open input stream
                    {
                        // This reads the 16-byte decimal layout written by SaveData(decimal).
                        dataToReplace = loadReader.ReadDecimal(); //read from file
                        Debug.Log(dataToReplace);
                        loadReader.Close(); //close file
                    }

                    loadStream.Close(); //close file stream
                    return;
                }
            }
            else if (File.Exists(fileDir) == false)   //when no file is found
            {
                Debug.Log("There is no save file!");
                return;
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
            dataToReplace = 0;
            return;
        }
    }

    /// <summary>
    /// loading with byte type
    /// </summary>
    public void LoadData(ref byte dataToReplace, string fileDir)
    {
        try
        {
            if (File.Exists(fileDir))    //check if file is valid
            {
                using (FileStream loadStream = File.Open(fileDir, FileMode.Open)) //open file
                {
                    using (BinaryReader loadReader = new BinaryReader(loadStream))  //open input stream
                    {
                        // This reads a single byte. An empty file throws and leaves the value
                        // unchanged.
                        dataToReplace = loadReader.ReadByte(); //read from file
                        Debug.Log(dataToReplace);
                        loadReader.Close(); //close file
                    }

                    loadStream.Close(); //close file stream
                    return;
                }
            }
            else if (File.Exists(fileDir) == false)   //when no file is found
            {
                Debug.Log("There is no save file!");
                return;
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
        }
    }

    /// <summary>
    /// loading with sbyte type
    /// </summary>
    public void LoadData(ref sbyte dataToReplace, string fileDir)
    {
        try
        {
            if (File.Exists(fileDir))    //check if file is valid
            {
                using (FileStream loadStream = File.Open(fileDir, FileMode.Open)) //open file
                {
                    using (BinaryReader loadReader = new BinaryReader(loadStream))  //open input stream
                    {
                        // This reads one byte as a signed value, so a stored 255 comes back as -1.
                        dataToReplace = loadReader.ReadSByte(); //read from file
                        Debug.Log(dataToReplace);
                        loadReader.Close(); //close file
                    }

                    loadStream.Close(); //close file stream
                    return;
                }
            }
            else if (File.Exists(fileDir) == false)   //when no file is found
            {
                Debug.Log("There is no save file!");
                return;
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
        }
    }

    /// <summary>
    /// loading with byte[] type
    /// </summary>
    public void LoadData(ref byte[] dataToReplace, string fileDir)
    {
        try
        {
            if (File.Exists(fileDir))    //check if file is valid
            {
                using (FileStream loadStream = File.Open(fileDir, FileMode.Open)) //open file
                {
                    using (BinaryReader loadReader = new BinaryReader(loadStream))  //open input stream
                    {
                        // This reads up to the array's current length and replaces the array. If
                        // the file is shorter, the result is shorter, and the struct conversion in
                        // Load then throws when it copies the full struct size.
                        dataToReplace = loadReader.ReadBytes(dataToReplace.Length); //read from file
                        Debug.Log(dataToReplace);
                        loadReader.Close(); //close file
                    }

                    loadStream.Close(); //close file stream
                    return;
                }
            }
            else if (File.Exists(fileDir) == false)   //when no file is found
            {
                Debug.Log("There is no save file!");
                return;
            }
        }
        catch (System.Exception e)
        {
            // A failure leaves the caller's array unchanged.
            Debug.Log(e);
        }
    }
    #endregion

    #region Save necessary files
    // <summary>
    // SAVE ===========================================================================================================================================================
    // </summary>
    /// <summary>
    /// saving with int type
    /// </summary>
    public void SaveData(int data, string fileDir)
    {
        try
        {
            // OpenOrCreate writes from the start of any existing file rather than appending.
            using (FileStream saveStream = File.Open(fileDir, FileMode.OpenOrCreate))    //create new or open existing file
            {
                using (BinaryWriter savedWriter = new BinaryWriter(saveStream))  //open output stream
                {
                    // This writes 4 bytes, in the little-endian order that BinaryReader.ReadInt32
                    // expects.
                    savedWriter.Write(data);    //write to file
                    savedWriter.Close();    //close writing stream
                }

                saveStream.Close(); //close file stream
                return;
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
            return;
        }
    }

    /// <summary>
    /// saving with uint type
    /// </summary>
    public void SaveData(uint data, string fileDir)
    {
        try
        {
            using (FileStream saveStream = File.Open(fileDir, FileMode.OpenOrCreate))    //create new or open existing file
            {
                using (BinaryWriter savedWriter = new BinaryWriter(saveStream))  //open output stream
                {
                    savedWriter.Write(data);    //write to file
                    savedWriter.Close();    //close writing stream
                }

                saveStream.Close(); //close file stream
                return;
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
            return;
        }
    }

    /// <summary>
    /// saving with long type
    /// </summary>
    public void SaveData(long data, string fileDir)
    {
        try
        {
            using (FileStream saveStream = File.Open(fileDir, FileMode.OpenOrCreate))    //create new or open existing file
            {
                using (BinaryWriter savedWriter = new BinaryWriter(saveStream))  //open output stream
                {
                    savedWriter.Write(data);    //write to file
                    savedWriter.Close();    //close writing stream
                }

                saveStream.Close(); //close file stream
                return;
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
            return;
        }
    }

    /// <summary>
    /// saving with ulong type
    /// </summary>
    public void SaveData(ulong data, string fileDir)
    {
        try
        {
            using (FileStream saveStream = File.Open(fileDir, FileMode.OpenOrCreate))    //create new or open existing file
            {
                using (BinaryWriter savedWriter = new BinaryWriter(saveStream))  //open output stream
                {
                    savedWriter.Write(data);    //write to file
                    savedWriter.Close();    //close writing stream
                }

                saveStream.Close(); //close file stream
                return;
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
            return;
        }
    }

    /// <summary>
    /// saving with short type
    /// </summary>
    public void SaveData(short data, string fileDir)
    {
        try
        {
            using (FileStream saveStream = File.Open(fileDir, FileMode.OpenOrCreate))    //create new or open existing file
            {
                using (BinaryWriter savedWriter = new BinaryWriter(saveStream))  //open output stream
                {
                    // Shorts are written as 2 bytes. There is no matching LoadData overload, so
                    // reading them back needs a different reader.
                    savedWriter.Write(data);    //write to file
                    savedWriter.Close();    //close writing stream
                }

                saveStream.Close(); //close file stream
                return;
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
            return;
        }
    }

    /// <summary>
    /// saving with ushort type
    /// </summary>
    public void SaveData(ushort data, string fileDir)
    {
        try
        {
            using (FileStream saveStream = File.Open(fileDir, FileMode.OpenOrCreate))    //create new or open existing file
            {
                using (BinaryWriter savedWriter = new BinaryWriter(saveStream))  //open output stream
                {
                    // Ushorts are written as 2 bytes, with no matching LoadData overload.
                    savedWriter.Write(data);    //write to file
                    savedWriter.Close();    //close writing stream
                }

                saveStream.Close(); //close file stream
                return;
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
            return;
        }
    }

    /// <summary>
    /// saving with float type
    /// </summary>
    public void SaveData(float data, string fileDir)
    {
        try
        {
            using (FileStream saveStream = File.Open(fileDir, FileMode.OpenOrCreate))    //create new or open existing file
            {
                using (BinaryWriter savedWriter = new BinaryWriter(saveStream))  //open output stream
                {
                    savedWriter.Write(data);    //write to file
                    savedWriter.Close();    //close writing stream
                }

                saveStream.Close(); //close file stream
                return;
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
            return;
        }
    }

    /// <summary>
    /// saving with double type
    /// </summary>
    public void SaveData(double data, string fileDir)
    {
        try
        {
            using (FileStream saveStream = File.Open(fileDir, FileMode.OpenOrCreate))    //create new or open existing file
            {
                using (BinaryWriter savedWriter = new BinaryWriter(saveStream))  //open output stream
                {
                    savedWriter.Write(data);    //write to file
                    savedWriter.Close();    //close writing stream
                }

                saveStream.Close(); //close file stream
                return;
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
            return;
        }
    }

    /// <summary>
    /// saving with char type
    /// </summary>
    public void SaveData(char data, string fileDir)
    {
        try
        {
            using (FileStream saveStream = File.Open(fileDir, FileMode.OpenOrCreate))    //create new or open existing file
            {
                using (BinaryWriter savedWriter = new BinaryWriter(saveStream))  //open output stream
                {
                    // This encodes one character with UTF-8, so the byte count depends on the
                    // character.
                    savedWriter.Write(data);    //write to file
                    savedWriter.Close();    //close writing stream
                }

                saveStream.Close(); //close file stream
                return;
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
            return;
        }
    }

    /// <summary>
    /// saving with char[] type
    /// </summary>
    public void SaveData(char[] data, string fileDir)
    {
        try
        {
            using (FileStream saveStream = File.Open(fileDir, FileMode.OpenOrCreate))    //create new or open existing file
            {
                using (BinaryWriter savedWriter = new BinaryWriter(saveStream))  //open output stream
                {
                    // Characters are written without a length prefix, so the reader must already
                    // know how many to expect.
                    savedWriter.Write(data);    //write to file
                    savedWriter.Close();    //close writing stream
                }

                saveStream.Close(); //close file stream
                return;
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
            return;
        }
    }

    /// <summary>
    /// saving with string type
    /// </summary>
    public void SaveData(string data, string fileDir)
    {
        try
        {
            using (FileStream saveStream = File.Open(fileDir, FileMode.OpenOrCreate))    //create new or open existing file
            {
                using (BinaryWriter savedWriter = new BinaryWriter(saveStream))  //open output stream
                {
                    // This writes a length prefix before the UTF-8 bytes, and that prefix is what
                    // ReadString depends on.
                    savedWriter.Write(data);    //write to file
                    savedWriter.Close();    //close writing stream
                }

                saveStream.Close(); //close file stream
                return;
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
            return;
        }
    }

    /// <summary>
    /// saving with decimal type
    /// </summary>
    public void SaveData(decimal data, string fileDir)
    {
        try
        {
            using (FileStream saveStream = File.Open(fileDir, FileMode.OpenOrCreate))    //create new or open existing file
            {
                using (BinaryWriter savedWriter = new BinaryWriter(saveStream))  //open output stream
                {
                    // A decimal always takes 16 bytes.
                    savedWriter.Write(data);    //write to file
                    savedWriter.Close();    //close writing stream
                }

                saveStream.Close(); //close file stream
                return;
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
            return;
        }
    }

    /// <summary>
    /// saving with byte[] type
    /// </summary>
    public void SaveData(byte[] data, string fileDir)
    {
        try
        {
            using (FileStream saveStream = File.Open(fileDir, FileMode.OpenOrCreate))    //create new or open existing file
            {
                using (BinaryWriter savedWriter = new BinaryWriter(saveStream))  //open output stream
                {
                    // The raw bytes are written without a length prefix. For the save struct that
                    // is 24 bytes, matching what Load reads back.
                    savedWriter.Write(data);    //write to file
                    savedWriter.Close();    //close writing stream
                }

                saveStream.Close(); //close file stream
                return;
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
            return;
        }
    }

    /// <summary>
    /// saving with bool type
    /// </summary>
    public void SaveData(bool data, string fileDir)
    {
        try
        {
            using (FileStream saveStream = File.Open(fileDir, FileMode.OpenOrCreate))    //create new or open existing file
            {
                using (BinaryWriter savedWriter = new BinaryWriter(saveStream))  //open output stream
                {
                    // A bool is written as one byte, 0 or 1, unlike the 4 bytes it takes inside
                    // the marshalled struct.
                    savedWriter.Write(data);    //write to file
                    savedWriter.Close();    //close writing stream
                }

                saveStream.Close(); //close file stream
                return;
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
            return;
        }
    }

    /// <summary>
    /// saving with byte type
    /// </summary>
    public void SaveData(byte data, string fileDir)
    {
        try
        {
            using (FileStream saveStream = File.Open(fileDir, FileMode.OpenOrCreate))    //create new or open existing file
            {
                using (BinaryWriter savedWriter = new BinaryWriter(saveStream))  //open output stream
                {
                    savedWriter.Write(data);    //write to file
                    savedWriter.Close();    //close writing stream
                }

                saveStream.Close(); //close file stream
                return;
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
            return;
        }
    }

    /// <summary>
    /// saving with sbyte type
    /// </summary>
    public void SaveData(sbyte data, string fileDir)
    {
        try
        {
            using (FileStream saveStream = File.Open(fileDir, FileMode.OpenOrCreate))    //create new or open existing file
            {
                using (BinaryWriter savedWriter = new BinaryWriter(saveStream))  //open output stream
                {
                    // An sbyte is written as one byte in two's complement.
                    savedWriter.Write(data);    //write to file
                    savedWriter.Close();    //close writing stream
                }

                saveStream.Close(); //close file stream
                return;
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
            return;
        }
    }
    #endregion

    #region NEW TECHNIQUE
    //handles validation
    public void Save()
    {
        //convert struct to bytes
        byte[] dataBytes = _GetDataAsBytes(m_data);

        //update m_dataInBytes
        m_dataInBytes = dataBytes;

        //validate
        ValidateDirectory(SaveDirectory, s_fileName);

        //save
        SaveData(dataBytes, SaveDirectory);
    }

    //loads from file
    public void Load()
    {
        //load data to m_dataInBytes
        LoadData(ref m_dataInBytes, SaveDirectory);

        //then translate to current struct
        m_data = _GetBytesAsData(m_dataInBytes);
    }

    //used to convert from struct to data
    private byte[] _GetDataAsBytes(Data myStruct)
    {
        // Marshal.SizeOf gives the unmanaged size (24 bytes), not the managed one, so the file
        // size follows the marshalling rules.
        int dataSize = Marshal.SizeOf(myStruct);
        byte[] toReturn = new byte[dataSize];
        // Unmanaged memory is needed as a bridge because StructureToPtr and Copy work through a
        // raw pointer.
        System.IntPtr ptr = Marshal.AllocHGlobal(dataSize);
        // The struct holds only ints and bools, so it has no owned references for the third
        // argument to release.
        Marshal.StructureToPtr(myStruct, ptr, true);
        Marshal.Copy(ptr, toReturn, 0, dataSize);
        // Freeing here matters because AllocHGlobal memory is outside the garbage collector.
        Marshal.FreeHGlobal(ptr);
        return toReturn;
    }

    //used to convert from data to struct
    private Data _GetBytesAsData(byte[] myBytes)
    {
        // The default struct only supplies the type and size. Its contents are replaced by
        // PtrToStructure.
        Data toReturn = new Data();
        int dataSize = Marshal.SizeOf(toReturn);
        System.IntPtr ptr = Marshal.AllocHGlobal(dataSize);
        // This copies exactly the struct size from the start of the array, and throws if the array
        // is shorter or null.
        Marshal.Copy(myBytes, 0, ptr, dataSize);
        // The bytes are read back with the same marshalling rules used to write them, so each
        // 4-byte bool turns back into a bool.
        toReturn = (Data)Marshal.PtrToStructure(ptr, toReturn.GetType());
        Marshal.FreeHGlobal(ptr);
        return toReturn;
    }
    #endregion

    //handle validation
    public void ValidateDirectory(string completeFileDirectory, string fileName)
    {
        // The folder is only checked when the file is missing. An existing file implies its folder
        // exists.
        if (File.Exists(completeFileDirectory) == false)    //no file exists
        {
            // This assumes the full path ends with fileName. For ".../SavedData/SaveData.bin",
            // removing the 12 characters leaves ".../SavedData/".
            string subDirectoryPath = string.Empty; //path w/o fileName

            //remove the fileName.Length() chars
            subDirectoryPath = completeFileDirectory.Remove(completeFileDirectory.Length - fileName.Length);

            // A fileName longer than the path makes Remove above throw
            // ArgumentOutOfRangeException. Nothing here catches it.
            if (Directory.Exists(subDirectoryPath) == false)    //directory doesn't exist
            {
                // File.Open with OpenOrCreate creates files but not folders, so the folder must
                // exist before SaveData runs.
                Directory.CreateDirectory(subDirectoryPath);    //create subDirectory
            }
        }
    }

    #region Data accessors & mutators
    /// <summary>
    /// Reset Data data(fresh start for the player)
    /// </summary>
    public void ResetData()
    {
        // Only progress is reset. Mute and tutorial settings are kept, and nothing is written
        // until Save is called.
        m_data.HighScore = 0;
        m_data.TotalChocoCookie = 0;
        m_data.bHasNewEvolution = false;
    }

    /// <summary>
    /// checks if the two data holding chocolate and high score is 0
    /// </summary>
    /// <returns></returns>
    public bool CheckIfNewGame()
    {
        // The file check comes first, so a first launch counts as a new game even if values were
        // already set in memory.
        if (File.Exists(SaveDirectory) == false) //file doesn't exist, hence new game
            return true;

        // A saved game with zero score and zero cookies also counts as new, whatever the flags
        // hold.
        if (m_data.HighScore == 0 && m_data.TotalChocoCookie == 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Manage highScore
    /// </summary>
    public int Score
    {
        get
        {
            return m_data.HighScore;
        }
        set
        {
            // No range check is applied, so negative values are stored and saved as given.
            m_data.HighScore = value;
        }
    }

    /// <summary>
    /// Manage total Chocolate Cookies collected in game
    /// </summary>
    public int TotalChocoCookies
    {
        get
        {
            return m_data.TotalChocoCookie;
        }
        set
        {
            // No range check is applied. The value is stored as a 32-bit int in the save.
            m_data.TotalChocoCookie = value;
        }
    }

    /// <summary>
    /// Manage music status
    /// </summary>
    public bool IsMusicMuted
    {
        get
        {
            return m_data.bIsMusicMuted;
        }
        set
        {
            m_data.bIsMusicMuted = value;
        }
    }

    /// <summary>
    /// Manage SFX status
    /// </summary>
    public bool IsSFXMuted
    {
        get
        {
            return m_data.bIsSFXMuted;
        }
        set
        {
            m_data.bIsSFXMuted = value;
        }
    }

    /// <summary>
    /// Manage skip tutorial
    /// </summary>
    public bool IsSkipTutorial
    {
        get
        {
            return m_data.bIsSkipTutorial;
        }
        set
        {
            m_data.bIsSkipTutorial = value;
        }
    }

    /// <summary>
    /// Manage has new evolution
    /// </summary>
    public bool HasNewEvolution
    {
        get
        {
            return m_data.bHasNewEvolution;
        }
        set
        {
            m_data.bHasNewEvolution = value;
        }
    }
    #endregion

    /// <summary>
    /// Holds the current save directory to avoid magic strings
    /// </summary>
    public string SaveDirectory
    {
        get
        {
            // Android and iOS use persistentDataPath because it stays writable and survives app
            // updates.
            if (Application.platform == RuntimePlatform.Android)
                return Application.persistentDataPath + "/SavedData/" + s_fileName;

            // The iOS path is identical to the Android one. The separate branch only keeps
            // platforms explicit.
            if (Application.platform == RuntimePlatform.IPhonePlayer)
                return Application.persistentDataPath + "/SavedData/" + s_fileName;
            
            // On every other platform, including the editor, the save lives under
            // Application.dataPath.
            return Application.dataPath + "/SavedData/" + s_fileName;
        }
    }
}
