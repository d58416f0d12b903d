// The pair of strings (attribute, mapping kind) that MyDictonary holds for each cube property.
public struct MyValue
{
    public string Value1;
    public string Value2;
}
