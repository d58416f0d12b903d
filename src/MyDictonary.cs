/*
 * Keyed by string; its Add packs two strings into one MyValue, and a repeated key throws.
 */
using System.Collections.Generic;
 
 
    public class MyDictonary : Dictionary<string, MyValue>
    {
        public void Add(string key, string value1, string value2)
        {
            MyValue value; 
            value.Value1 = value1; 
            value.Value2 = value2;
            base.Add(key, value);
        }
}
