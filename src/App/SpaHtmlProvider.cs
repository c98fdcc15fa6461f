/*
 * Loads HTML files by name from View/SPA under the current working directory, reading each file
 * again on every call.
 */
namespace App;

public class SpaHtmlProvider
{
    public SpaHtmlProvider()
    {
        BasePath=Directory.GetCurrentDirectory()+"/View/SPA";
    }

    public Task<string> GetFileAsync(string fileName)
    {

        return new FileReader().GetTextFileAsString(GetFullPath(fileName));

    }

    string GetFullPath(string fileName)
    {
        return BasePath+"/"+fileName;
    }

    string BasePath{get;}

}
