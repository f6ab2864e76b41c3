/*
 * Defines a parameterless exception type in the namespace, separate from License's nested one.
 */
using System;

namespace NorroLin
{
    public class NotRegisteredException : Exception
    {
        public NotRegisteredException() { }
    }
}
