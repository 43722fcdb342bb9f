using System;

namespace BoardCapsuleManager
{
    public class LocalizeCapsuleConverter
    {
    }
}
