/*
 * Reads a text file into a char buffer or a string, with the string built from that same buffer.
 */
namespace App;

public class FileReader
{

    public async Task<char[]> GetTextFileAsBuffer(string path)
    {

        char[] buffer;

        using(StreamReader stream=new StreamReader(path))
        {
            // The buffer is sized from the stream's length in bytes, and then cut down to the
            // number of characters that the single ReadAsync call returns.
            buffer=new char[stream.BaseStream.Length];
            int read=await stream.ReadAsync(buffer,0,(int)stream.BaseStream.Length);
            Array.Resize(ref buffer,read);
        }

        return buffer;
    }

    public async Task<string> GetTextFileAsString(string path)
    {
        char[] buffer=await GetTextFileAsBuffer(path);
        return new string(buffer);
    }

}
