/*
 * Plain data holder pairing a version string with a title.
 */
using System;

namespace WindToolsService.Common
{
    public class VersionInfo
    {
        public string Version { get; set; }

        public string Title { get; set; }
    }
}
