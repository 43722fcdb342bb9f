using System;

namespace BoardCapsuleManager
{
    public static class MediaMetaDataManager
    {
    }
}
