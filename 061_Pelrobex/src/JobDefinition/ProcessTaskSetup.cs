/*
 * Prepares a task-execute transform. A transform whose type is still zero gets a
 * ScriptTaskValidator and process options that are all empty except a maximum of one process. The
 * two-argument form runs that setup, then, if a parent is given, copies each parent record
 * definition in through a TaskTransformAdapter.
 */
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
  public class ProcessTaskSetup : ITransformSetup
  {
    #region Constants

    /// <summary>
    /// Names under which the process settings are stored in the transform's options.
    /// </summary>
    public const string TASK_PROCESS_COMMAND_OPT = "cmdline";
    public const string TASK_PROCESS_MAX_PROCESSES_OPT = "maxproc";
    public const string TASK_PROCESS_USERDOMAIN_OPT = "domain";
    public const string TASK_PROCESS_USERID_OPT = "userid";
    public const string TASK_PROCESS_USERPASS_OPT = "password";
    public const string TASK_PROCESS_WORKING_DIR_OPT = "workingdir";

    #endregion Constants

    #region Methods

    /// <summary>
    /// This is an explicit interface member, so it is reachable only through ITransformSetup, and a
    /// typed transform keeps its options.
    /// </summary>
    void ITransformSetup.InitialiseTransform(TransformDefinition transformDef)
    {
      if (transformDef.TransformType == (TransformTypes)0)
      {
        transformDef.TransformValiditor = new ScriptTaskValidator();
        transformDef.TransformType = TransformTypes.eTaskExecute;

        PropertyHelper transformOptions = transformDef.Options;
        transformOptions.SetProperty(TASK_PROCESS_COMMAND_OPT, string.Empty, false);
        transformOptions.SetProperty(TASK_PROCESS_WORKING_DIR_OPT, string.Empty, false);
        transformOptions.SetProperty(TASK_PROCESS_MAX_PROCESSES_OPT, "1", false);
        transformOptions.SetProperty(TASK_PROCESS_USERID_OPT, string.Empty, false);
        transformOptions.SetProperty(TASK_PROCESS_USERPASS_OPT, string.Empty, false);
        transformOptions.SetProperty(TASK_PROCESS_USERDOMAIN_OPT, string.Empty, false);
      }
    }

    void ITransformSetup.InitialiseTransform(TransformDefinition transformDef, TransformDefinition parentTransformDef)
    {
      ((ITransformSetup) this).InitialiseTransform(transformDef);

      // setup all fields _________________________________________
      ITransformTableAdapter adapter = new TaskTransformAdapter(transformDef);
      // A null parent is accepted, and the transform is then left with no records.
      if (parentTransformDef != null)
      {
        foreach (var recordDef in parentTransformDef)
        {
          adapter.AddRecord(recordDef, recordDef.RecordId);
        }
      }
      // ___________________________________________________________
    }

    #endregion Methods
  }
}
