/*
 * Declares an empty public class whose only member is a parameterless constructor.
 */
using EldaTor;

public class DefLanguage
{
    public DefLanguage()
    {
    }
}
