/*
 * Fixed application constants; here, the support contact email.
 */
using System;

namespace Mobile
{
    static class MobileDefines
    {

        internal const String SupportEmail = "support@mail.example";

    }
}
