// The pair of floats that MyDictonaryFloat holds for each key.
public struct MyValueFloat
{
    public float Value1;
    public float Value2;
}
