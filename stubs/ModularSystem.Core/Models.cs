// Stand-in for ModularSystem.Core: the model types and DTOs that the back end uses.
namespace ModularSystem.Core;

public class PersonName{}

public class Person{}

public class Citizen{}

public class Location{}

public class CurrencyValue
{

    public decimal Amount{get;set;}

    public static CurrencyValue Default(decimal amount)=>new CurrencyValue(){Amount=amount};

}

public class StringDTO
{
    public string Value{get;set;}
}

public class BooleanDTO
{
    public bool Value{get;set;}
}

public class QueryList<T>
{
    public List<T> Data{get;set;}=new List<T>();
}
