/*
 * Event arguments that carry a component operation and an optional payload object. The
 * one-argument constructor leaves the payload null, and only the payload can be replaced after
 * construction.
 */
using System;

namespace Wit
{
    public class ComponentOperationArgs:EventArgs
    {
       private ComponentOperation operation;
       private object args;

        public ComponentOperationArgs(ComponentOperation operation) 
        {
            this.operation = operation;
        }

        public ComponentOperationArgs(ComponentOperation operation, object args) 
        {
            this.operation = operation;
            this.args = args;
        }

        public ComponentOperation ComponentOperation
        {
            get { return operation; }
        }

        public object Args
        {
            get { return args; }
            set { args = value; }
        }
    }
    
}
