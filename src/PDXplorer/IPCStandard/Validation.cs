using System.Collections.Generic;

namespace PDXplorer.IPCStandard
{
	/// <summary>
	/// The current validation errors of one attribute value.
	/// </summary>
	public class Validation
	{
		private List<ValidationError> validationErrors = new List<ValidationError>();

		public List<ValidationError> ValidationErrors
		{
			get { return validationErrors; }
		}
	}

	public class ValidationError
	{
		public string ErrorMessage { get; set; }
	}
}
