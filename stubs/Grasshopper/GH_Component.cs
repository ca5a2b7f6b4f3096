// Stand-in for Grasshopper (a CAD host that no registry serves): the component base class and the
// parameter managers a component registers its inputs and outputs with.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Grasshopper.Kernel
{
    public enum GH_ParamAccess
    {
        item,
        list
    }

    public class GH_Param
    {
        public string Name;
        public string NickName;
        public string Description;
        public GH_ParamAccess Access;
    }

    public class GH_ParamManager
    {
        private readonly List<GH_Param> parameters;

        internal GH_ParamManager(List<GH_Param> parameters)
        {
            this.parameters = parameters;
        }

        private void Add(string name, string nickName, string description, GH_ParamAccess access)
        {
            parameters.Add(new GH_Param { Name = name, NickName = nickName, Description = description, Access = access });
        }

        public void AddPointParameter(string name, string nickName, string description, GH_ParamAccess access) => Add(name, nickName, description, access);
        public void AddNumberParameter(string name, string nickName, string description, GH_ParamAccess access) => Add(name, nickName, description, access);
        public void AddGenericParameter(string name, string nickName, string description, GH_ParamAccess access) => Add(name, nickName, description, access);
        public void AddLineParameter(string name, string nickName, string description, GH_ParamAccess access) => Add(name, nickName, description, access);
        public void AddVectorParameter(string name, string nickName, string description, GH_ParamAccess access) => Add(name, nickName, description, access);
    }

    public class GH_InputParamManager : GH_ParamManager
    {
        internal GH_InputParamManager(List<GH_Param> parameters) : base(parameters) { }
    }

    public class GH_OutputParamManager : GH_ParamManager
    {
        internal GH_OutputParamManager(List<GH_Param> parameters) : base(parameters) { }
    }

    public abstract class GH_Component
    {
        public string Name;
        public string NickName;
        public string Description;
        public string Category;
        public string SubCategory;
        public readonly List<GH_Param> InputParams = new List<GH_Param>();
        public readonly List<GH_Param> OutputParams = new List<GH_Param>();
        /// <summary>
        /// Message of the exception that the last Run caught, or null.
        /// </summary>
        public string Error;

        protected GH_Component(string name, string nickname, string description, string category, string subCategory)
        {
            Name = name;
            NickName = nickname;
            Description = description;
            Category = category;
            SubCategory = subCategory;
            RegisterInputParams(new GH_InputParamManager(InputParams));
            RegisterOutputParams(new GH_OutputParamManager(OutputParams));
        }

        protected abstract void RegisterInputParams(GH_InputParamManager pManager);
        protected abstract void RegisterOutputParams(GH_OutputParamManager pManager);
        protected abstract void SolveInstance(IGH_DataAccess DA);
        protected virtual Bitmap Icon => null;
        public abstract Guid ComponentGuid { get; }

        /// <summary>
        /// The icon the host draws on the canvas.
        /// </summary>
        public Bitmap Icon_24x24 => Icon;

        /// <summary>
        /// Host part: runs SolveInstance on the given data; as in Grasshopper, an exception thrown
        /// there does not escape but becomes the component's error.
        /// </summary>
        public bool Run(IGH_DataAccess DA)
        {
            Error = null;
            try
            {
                SolveInstance(DA);
            }
            catch (Exception e)
            {
                Error = e.Message;
            }
            return Error == null;
        }
    }
}
