/// <summary>
/// For a reference type T, lazily creates one shared instance per type argument and returns it to
/// every caller.
/// </summary>
public class InputsWrapper<T> where T : new()
{
    public static T InputObject { get; private set; }

    public static T RegisterInputObject()
    {
        if(InputObject != null)
        {
            return InputObject;
        }

        InputObject = new T();
        return InputObject;
    }
}
