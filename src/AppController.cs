/*
 * Generic base for the entity controllers. Each action passes its input to the client that the
 * subclass returns from GetClient and answers with 200 and the client's result. Any exception goes
 * to HandleError, which turns it into an AppException and sets the status code and body from it.
 */
using Microsoft.AspNetCore.Mvc;
using ModularSystem.Core;
using ModularSystem.Core.Exceptions;
using ModularSystem.Core.Web;

public abstract class AppController<T>:ControllerBase where T:new()
{

    /// <summary>
    /// Called on every action, so subclasses must return a client that is already built.
    /// </summary>
    [NonAction]
    protected abstract EntityWebClient<T> GetClient();

    public AppController()
    {
        // Runs before any subclass constructor body; the default SetClient does nothing, and the
        // subclasses shown set their client in their own constructors.
        SetClient();
    }

    [HttpPost]
    public async Task<IActionResult> Create(T instance)
    {
        try
        {
            StringDTO data=await GetClient().CreateAsync(instance);
            return Ok(data);  
        }
        catch (Exception e)
        {
            return HandleError(e);
        }

    }

    [HttpGet]
    public async Task<IActionResult> Read(string id)
    {
        try
        {
            T data=await GetClient().GetByIdAsync(id);
            return Ok(data);
        }
        catch (Exception e)
        {
            return HandleError(e);
        }
    }

    [HttpPost("query")]
    public async Task<IActionResult> Read(WebSearchRequest request)
    {
        try
        {
            QueryList<T> data=await GetClient().SearchAsync(request);
            return Ok(data);    
        }
        catch (Exception e)
        {
            return HandleError(e);
        }
    }

    [HttpPut]
    public async Task<IActionResult> Update(WebUpdateRequest request)
    {
        try
        {
            BooleanDTO data=await GetClient().UpdateByIdAsync(request);
            return Ok(data);  
        }
        catch (Exception e)
        {
            return HandleError(e);
        }
    }

    [HttpDelete]
    public async Task<IActionResult> Delete(string id)
    {
        try
        {
            BooleanDTO data=await GetClient().DeleteByIdAsync(id);
            return Ok(data);  
        }
        catch (Exception e)
        {
            return HandleError(e);
        }
    }

    [NonAction]
    protected virtual void SetClient(){}

    [NonAction]
    protected virtual IActionResult HandleError(Exception e)
    {

        if(e is not AppException)
        {
            e=e.ToAppException();
        }

        // The cast makes this call bind to the AppException overload; with e typed as Exception,
        // it would call this same method again without end.
        return HandleError((AppException)e);

    }

    [NonAction]
    protected virtual IActionResult HandleError(AppException e)
    {
        return StatusCode(WebAppException.GetStatusCodeFrom(e),e.ToWebAppException());
    }

}
