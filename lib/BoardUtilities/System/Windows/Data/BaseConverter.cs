using System;

namespace System.Windows.Data
{
    public class BaseConverter<T>
    {
    }
}
