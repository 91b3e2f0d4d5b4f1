using System;


namespace Wit.Window.Default
{
    public class OnExit:Commands.AbstractCommand
    {
        public override void Run()
        {
            throw new Exception("test");
        }
    }
}
