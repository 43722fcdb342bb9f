using System;

namespace BoardUtilities
{
    public interface IDefaultConfigWindow
    {
    }
}
