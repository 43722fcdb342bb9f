using System;

namespace BoardClientLibrary
{
    public class Notification
    {
    }
}
