using System.Collections.Generic;

namespace Key_Activate.Packaging
{
    /// <summary>
    /// Asks which account a key belongs to; the reply adds its EML and PWD.
    /// </summary>
    public class GSKT
    {
        public string OPID { get; set; } = "";
        public string PID { get; set; } = "";
        public string SK2 { get; set; } = "";
    }

    /// <summary>
    /// A message that serialises as one object named after its type, e.g. {"GSKT": {...}}.
    /// </summary>
    public class ApiRequestMessage<T> : Dictionary<string, T>
    {
        public ApiRequestMessage(T message)
        {
            Add(typeof(T).Name, message);
        }
    }
}
