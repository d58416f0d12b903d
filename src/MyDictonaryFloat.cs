/*
 * Keyed by string; its Add packs two floats into one MyValueFloat, and a repeated key throws as
 * Dictionary.Add does.
 */
using System.Collections.Generic;
 
 
    public class MyDictonaryFloat : Dictionary<string, MyValueFloat>
    {
        public void Add(string key, float value1, float value2)
        {
            MyValueFloat value;
            value.Value1 = value1;
            value.Value2 = value2;
            base.Add(key, value);
        }
    }
