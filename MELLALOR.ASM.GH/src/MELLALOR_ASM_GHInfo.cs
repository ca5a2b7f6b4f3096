/*
 * Gives Grasshopper the plugin's identity: its display name, icon, description, author fields and
 * assembly Id.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;

namespace MELLALOR.ASM.GH
{
    public class MELLALOR_ASM_GHInfo : GH_AssemblyInfo
    {
        public override string Name => "MELLALOR ASM";
        public override Bitmap Icon => Resources.MellalorAsm;
        public override string Description => "Help library for algorithm-assisted modeling course at the Example University";
        /// <summary>
        /// Grasshopper identifies this assembly by this Guid, so it has to stay fixed from build to
        /// build.
        /// </summary>
        public override Guid Id => new Guid("20D9ED71-8A30-41CA-9588-9C3169F9548B");
        public override string AuthorName => "Example Author";
        public override string AuthorContact => "author@university.example, author@company.example";
       
    }
}
