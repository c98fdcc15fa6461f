// Stand-in for ModularSystem.Core: calls an entity service at BaseUrl/ControllerName over HTTP with JSON.
using System.Net.Http.Json;
using System.Text.Json;
using ModularSystem.Core.Exceptions;
using ModularSystem.Core.Web.Client;

namespace ModularSystem.Core.Web;

/// <summary>
/// Each call joins the base URL and controller with a path and sends any body as JSON of its
/// runtime type. A failed answer becomes an AppException that carries the status.
/// </summary>
public class EntityWebClient<T>
{

    static readonly HttpClient http=new HttpClient();

    public EntityWebClient(EntityWebClientConfig config)
    {
        BaseUrl=config.BaseUrl.TrimEnd('/')+"/"+config.ControllerName;
    }

    string BaseUrl{get;}

    public Task<StringDTO> CreateAsync(T instance)=>SendAsync<StringDTO>(HttpMethod.Post,"",instance);

    public Task<T> GetByIdAsync(string id)=>SendAsync<T>(HttpMethod.Get,"?id="+Uri.EscapeDataString(id),null);

    public Task<QueryList<T>> SearchAsync(WebSearchRequest request)=>SendAsync<QueryList<T>>(HttpMethod.Post,"/query",request);

    public Task<BooleanDTO> UpdateByIdAsync(WebUpdateRequest request)=>SendAsync<BooleanDTO>(HttpMethod.Put,"",request);

    public Task<BooleanDTO> DeleteByIdAsync(string id)=>SendAsync<BooleanDTO>(HttpMethod.Delete,"?id="+Uri.EscapeDataString(id),null);

    async Task<R> SendAsync<R>(HttpMethod method,string path,object body)
    {

        using HttpRequestMessage request=new HttpRequestMessage(method,BaseUrl+path);

        if(body!=null)
        {
            request.Content=JsonContent.Create(body,body.GetType());
        }

        using HttpResponseMessage response=await http.SendAsync(request);

        if(!response.IsSuccessStatusCode)
        {
            string message=response.ReasonPhrase;
            try
            {
                message=(await response.Content.ReadFromJsonAsync<WebAppException>())?.Message??message;
            }
            catch(JsonException){}
            throw new AppException(message,(int)response.StatusCode);
        }

        return await response.Content.ReadFromJsonAsync<R>();

    }

}
