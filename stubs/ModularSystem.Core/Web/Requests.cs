// Stand-in for ModularSystem.Core: what an entity service needs to search and to update.
using System.Text.Json.Nodes;

namespace ModularSystem.Core.Web;

public class WebSearchRequest
{
    /// <summary>
    /// Fields and the values they must have; none matches all.
    /// </summary>
    public Dictionary<string,JsonNode> Fields{get;set;}=new Dictionary<string,JsonNode>();
}

public class WebUpdateRequest
{

    public string Id{get;set;}

    /// <summary>
    /// Fields and the values to set.
    /// </summary>
    public Dictionary<string,JsonNode> Fields{get;set;}=new Dictionary<string,JsonNode>();

}
