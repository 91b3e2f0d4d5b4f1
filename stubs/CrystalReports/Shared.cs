// Stand-in for Crystal Reports (CrystalDecisions.Shared): logon and parameter types PrintForm uses.
using System.Collections.Generic;

namespace CrystalDecisions.Shared
{
    public class ConnectionInfo
    {
        public string ServerName { get; set; }
        public string DatabaseName { get; set; }
        public string UserID { get; set; }
        public string Password { get; set; }
    }

    public class TableLogOnInfo
    {
        private ConnectionInfo connectionInfo = new ConnectionInfo();

        public ConnectionInfo ConnectionInfo
        {
            get { return connectionInfo; }
        }
    }

    public abstract class ParameterValue
    {
    }

    public class ParameterDiscreteValue : ParameterValue
    {
        public object Value { get; set; }
    }

    /// <summary>
    /// This stub's range value carries no bounds, unlike Crystal Reports, whose ParameterRangeValue
    /// has StartValue and EndValue.
    /// </summary>
    public class ParameterRangeValue : ParameterValue
    {
    }

    public class ParameterField
    {
        private List<ParameterValue> currentValues = new List<ParameterValue>();

        public string ParameterFieldName { get; set; }

        public List<ParameterValue> CurrentValues
        {
            get { return currentValues; }
        }
    }

    public class ParameterFields : List<ParameterField>
    {
    }
}
