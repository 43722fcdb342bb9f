using System;

namespace BoardUILibrary
{
    public class ChangePasswordDialog
    {
    }
}
