// Stand-in for Grasshopper (a CAD host that no registry serves): the data access a component reads
// its inputs from and writes its outputs to, and the host's plain implementation of it.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Grasshopper.Kernel
{
    public interface IGH_DataAccess
    {
        bool GetData<T>(int index, ref T destination);
        bool GetDataList<T>(int index, List<T> list);
        bool SetData(int index, object data);
        bool SetDataList(int index, IEnumerable data);
    }

    /// <summary>
    /// Holds each input by index (an item, or an IEnumerable for a list input; null or missing is
    /// empty) and keeps each output that the component sets.
    /// </summary>
    public class GH_DataAccess : IGH_DataAccess
    {
        private readonly object[] inputs;
        public readonly Dictionary<int, object> Outputs = new Dictionary<int, object>();

        public GH_DataAccess(params object[] inputs)
        {
            this.inputs = inputs;
        }

        private object Input(int index) => index < inputs.Length ? inputs[index] : null;

        public bool GetData<T>(int index, ref T destination)
        {
            object value = Input(index);
            if (value == null)
                return false;
            destination = (T)value;
            return true;
        }

        public bool GetDataList<T>(int index, List<T> list)
        {
            if (!(Input(index) is IEnumerable values))
                return false;
            list.AddRange(values.Cast<T>());
            return true;
        }

        public bool SetData(int index, object data)
        {
            Outputs[index] = data;
            return true;
        }

        public bool SetDataList(int index, IEnumerable data)
        {
            Outputs[index] = data.Cast<object>().ToList();
            return true;
        }
    }
}
