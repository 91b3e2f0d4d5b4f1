/*
 * Returns a new GUID as 32 hex characters with its hyphens removed.
 */
using System;

namespace Wit.Database
{
    public class DBHelper
    {
        public static string GetNewID()
        {
            return Guid.NewGuid().ToString().Replace("-","");
        }
    }
}
