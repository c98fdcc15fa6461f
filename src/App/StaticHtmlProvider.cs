/*
 * Loads HTML files by name from View/Static under the current working directory, reading each file
 * again on every call.
 */
namespace App;

public class StaticHtmlProvider
{

    public StaticHtmlProvider()
    {
        BasePath=Directory.GetCurrentDirectory()+"/View/Static";
    }

    string BasePath{get;}

    public Task<string> GetFileAsync(string fileName)
    {

        return new FileReader().GetTextFileAsString(GetFullPath(fileName));

    }

    string GetFullPath(string fileName)
    {
        return BasePath+"/"+fileName;
    }

}
