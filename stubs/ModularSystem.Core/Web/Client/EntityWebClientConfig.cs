// Stand-in for ModularSystem.Core: where an EntityWebClient finds its entity service.
namespace ModularSystem.Core.Web.Client;

public class EntityWebClientConfig
{

    public string BaseUrl{get;set;}

    public string ControllerName{get;set;}

}
