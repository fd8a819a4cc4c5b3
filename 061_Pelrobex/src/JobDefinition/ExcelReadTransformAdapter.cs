/*
 * Reads Excel workbooks for a read transform and works out the transform's field names from sample
 * data. LoadFile resets the IO controller with the provider's transaction, fetches each binary
 * buffer and parses the first five non-empty buffers on the configured worksheet into rows held in
 * _loadedData. FieldNames loads that data and finds the widest data row for a given on-change
 * value. It then takes a header row as the names when mapping by heading, or generates numbered
 * names otherwise, and appends the controller's own fields. Loading needs a non-empty worksheet id
 * and a valid controller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelrobex.Connectors.Excel;
using Pelrobex.JobDefinition.TransactionProvider;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
  internal class ExcelReadTransformAdapter : CSVReadTransformAdapter
  {
    public ExcelReadTransformAdapter(
        TransformDefinition transformDefinition,
        TableAdapterFactory tableAdapterFactory,
        IInputTransactionProvider transactionProvider, LoadIOControllerAdapter loadControllerAdapter)
        : base(transformDefinition, tableAdapterFactory, transactionProvider, loadControllerAdapter)
    {
    }

    private string WorksheetId
    {
      get { return TransformDefinition.Options.GetProperty(GlobalResources.XML_ATTR_XL_WORKSHEET_ID); }
    }

    /// <summary>
    /// Read validity uses the same test as loadability, so a missing worksheet id makes the
    /// controller invalid.
    /// </summary>
    public override bool IsValidReadController() => CanLoadFile();

    protected override bool CanLoadFile()
    {

      return !string.IsNullOrEmpty(WorksheetId) && GetIOControllerAdapter().IsValidController();
    }

    protected override void LoadFile()
    {
      IOControllerAdapter controllerAdapter = GetIOControllerAdapter();

      _loadedData = new List<string[]>();

      controllerAdapter.ResetController(_transactionProvider.GetTransaction());
      int bufferCnt = 0;
      // Buffers past the fifth are still fetched until EOF but are not parsed, and empty buffers
      // are skipped without counting toward the five.
      while (!controllerAdapter.EOF)
      {
        byte[] buffer = controllerAdapter.FetchNextBinaryData();


        if (buffer.Length > 0)
        {
          if (bufferCnt++ < 5) //limit the number of precis that can be loaded to 5...just incase it was 10,000
          {
            using (IExcelConnector connector = new ExcelConnector())
            {
              connector.Initialise(0, 0, -1, WorksheetId);
              connector.ReadStream(buffer);
              while (!connector.EndOfFile())
              {
                _loadedData.Add(connector.ReadLine());

                connector.MoveNext();
              }
            }
          }
        }
      }
    }

    protected override List<string> FieldNames(string onChangeFieldValue)
    {
      List<string> fields = new List<string>();

      if (CanLoadFile())
      {
        LoadFile();
        bool onChangeExists = IsMappingByHeading;
        bool fieldsMapped = false;

        int greatestCount = 0;
        int onChangeFieldPos = OnChangeFieldPosition;

        List<string> onChangeValues = new List<string>();
        // Only rows after the header rows are scanned, and rows too short to hold the on-change
        // cell are skipped. A matching on-change value can widen greatestCount, and each other
        // value is collected once. When mapping by heading, the width ignores trailing empty
        // cells.
        for (int i = HeaderRows; i < _loadedData.Count; i++)
        {
          string[] data = _loadedData[i];
          int dataLength = IsMappingByHeading ? GetEstimatedDataLength(data) : data.Length;

          if (dataLength >= onChangeFieldPos && onChangeFieldPos < data.Length)
          {
            string onChangeValue = data[onChangeFieldPos];
            if (onChangeValue == onChangeFieldValue)
            {
              if (dataLength > greatestCount)
              {
                greatestCount = dataLength;
              }
            }
            else
            {
              if (!onChangeValues.Contains(onChangeValue))
              {
                onChangeValues.Add(onChangeValue);
              }
            }
          }
        }

        if (IsMappingByHeading)
        {
          // The header search starts at the index of the record definition that carries this
          // on-change value and stops before HeaderRows. A row of exactly the widest width is
          // preferred, and failing that the first row at least as wide is used.
          int logicalSearchStart = GetApproximateStartPositionForHeader(onChangeFieldValue);
          if (logicalSearchStart >= 0)
          {
            for (int i = logicalSearchStart; i < HeaderRows && i < _loadedData.Count; i++)
            {
              if (GetEstimatedDataLength(_loadedData[i]) == greatestCount)
              {
                // This is the same array held in _loadedData, so filling the blanks also changes
                // the loaded row; a blank at index 2 becomes the prefix followed by 3.
                string[] newHeaderArray = _loadedData[i];
                for (int ii = 0; ii < newHeaderArray.Length; ii++)
                {
                  if (string.IsNullOrEmpty(newHeaderArray[ii])) newHeaderArray[ii] = JobDefinitionRsrc.CSV_READ_ADAPTER_FIELD_NAME_PFX + (ii + 1);
                }

                fields = newHeaderArray.ToList();
                fieldsMapped = true;
                break;
              }
            }

            if (fieldsMapped == false)
            {
              for (int i = logicalSearchStart; i < HeaderRows && i < _loadedData.Count; i++)
              {
                if (GetEstimatedDataLength(_loadedData[i]) >= greatestCount)
                {
                  string[] newHeaderArray = _loadedData[i];
                  for (int ii = 0; ii < newHeaderArray.Length; ii++)
                  {
                    if (string.IsNullOrEmpty(newHeaderArray[ii])) newHeaderArray[ii] = JobDefinitionRsrc.CSV_READ_ADAPTER_FIELD_NAME_PFX + (ii + 1);

                  }
                  fields = newHeaderArray.ToList();
                  fieldsMapped = true;
                  break;
                }
              }
            }
          }
        }

        if (!fieldsMapped)
        {
          // Generated names are numbered from 1, so a greatestCount of 3 gives prefix1, prefix2
          // and prefix3, while 0 adds none.
          for (int i = 1; i <= greatestCount; i++) fields.Add(JobDefinitionRsrc.CSV_READ_ADAPTER_FIELD_NAME_PFX + i);
        }
        fields.AddRange(ControllerFields);
      }

      return fields;
    }

    /// <summary>
    /// Returns the zero-based position of the first record whose field at the on-change position
    /// has a matching on-change attribute, or the record count when none matches; with records
    /// holding H then D, the value D gives 1.
    /// </summary>
    private int GetApproximateStartPositionForHeader(string onChangeValue)
    {
      int onChangeFieldPos = OnChangeFieldPosition;
      int transCnt = 0;
      foreach (TransformRecordDefinition rec in TransformDefinition)
      {
        if (rec.FieldById(onChangeFieldPos).AttributeByName(GlobalResources.XML_ATTR_HEIRARCHY_FLD_ONCHANGE) == onChangeValue)
        {
          return transCnt;
        }

        ++transCnt;
      }

      return transCnt;
    }

    /// <summary>
    /// Returns the index of the last non-empty cell plus one, so ["a", "", "b", ""] gives 3 and an
    /// all-empty row gives 0.
    /// </summary>
    private int GetEstimatedDataLength(string[] data)
    {
      int retval = 0;
      for (int i = 0; i < data.Length; ++i)
      {
        if (string.IsNullOrEmpty(data[i]) == false)
        {
          retval = (i + 1);
        }
      }
      return retval;
    }
  }
}
