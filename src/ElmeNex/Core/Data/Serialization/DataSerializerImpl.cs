/*
 * Checks the caller's parameters and adds the context name before handing them to a storage
 * backend. CreateContext always builds a root context at nesting 0, and DeleteContext sends only
 * the name.
 */
using System;
using System.Collections.Generic;
using ElmeNex.Core.Data.Serialization.Interfaces;

namespace ElmeNex.Core.Data.Serialization
{
	/// <summary>
	/// Creates and deletes the named contexts of one storage kind. The context name goes into the
	/// parameters under CONTEXT_TOKEN; the other parameters must be ones the storage accepts.
	/// </summary>
	public abstract class DataSerializerImpl<T> where T : IDataContext
	{
		protected const string CONTEXT_TOKEN = "context";

		/// <summary>
		/// Stays at its default until a subclass calls SetCAPA.
		/// </summary>
		private DataSerializerCapa m_capa;

		protected DataSerializerImpl()
		{
		}

		public DataSerializerCapa Capa
		{
			get { return m_capa; }
		}

		protected void SetCAPA(DataSerializerCapa capa)
		{
			m_capa = capa;
		}

		public T CreateContext(string context, Dictionary<string, object> parameters)
		{
			// Any key missing from the backend's list throws ArgumentException before a context is
			// created; for example, with valid keys {"a"}, passing {"a": 1} for "save" yields
			// {"a": 1, "context": "save"}.
			List<string> valid = GetValidCreateContextParametersImpl();
			Dictionary<string, object> all = new Dictionary<string, object>();
			foreach (KeyValuePair<string, object> parameter in parameters)
			{
				if (!valid.Contains(parameter.Key))
				{
					throw new ArgumentException("[DataSerializer] CreateContext - Unknown parameter: " + parameter.Key);
				}
				all.Add(parameter.Key, parameter.Value);
			}
			// Assigned after the copy, so the name argument overrides any "context" entry the
			// caller passed.
			all[CONTEXT_TOKEN] = context;
			return CreateContextImpl(all, 0);
		}

		public bool DeleteContext(string context)
		{
			Dictionary<string, object> parameters = new Dictionary<string, object>();
			parameters[CONTEXT_TOKEN] = context;
			return DeleteContextImpl(parameters);
		}

		protected abstract List<string> GetValidCreateContextParametersImpl();

		protected abstract T CreateContextImpl(Dictionary<string, object> parameters, int nestedChilds);

		protected abstract bool DeleteContextImpl(Dictionary<string, object> parameters);
	}
}
