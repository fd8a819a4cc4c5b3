/*
 * Carries a record id, a field id and an evaluation statement, each fixed in the constructor and
 * exposed through read-only properties, for the handlers of an evaluator save.
 */
namespace Pelrobex.IManWebUI
{
	public class VBScriptSaveEventArgs
	{
    private readonly string _eval;
    private readonly string _fieldId;
    private readonly string _recordId;

		public VBScriptSaveEventArgs(string recordId, string fieldId, string evalStatement)
		{
      _recordId = recordId;
      _fieldId = fieldId;
      _eval = evalStatement;
		}

    public string RecordId
    {
      get
      {
        return _recordId;
      }
    }

    public string FieldId
    {
      get
      {
        return _fieldId;
      }
    }

    public string EvalStatement
    {
      get
      {
        return _eval;
      }
    }
	}
}
