// Stand-in for ModularSystem.Core: the error body that a web answer carries, which System.Text.Json can write.
using ModularSystem.Core.Exceptions;

namespace ModularSystem.Core.Web;

public class WebAppException
{

    public string Message{get;set;}

    public static int GetStatusCodeFrom(AppException e)=>e.StatusCode;

}

public static class AppExceptionExtensions
{
    public static WebAppException ToWebAppException(this AppException e)=>new WebAppException(){Message=e.Message};
}
