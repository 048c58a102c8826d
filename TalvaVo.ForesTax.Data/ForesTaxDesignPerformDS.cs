/*
 * Wraps one typed dataset of planning lookup tables as a designer component that data-binding
 * controls can use as a list source. Each member forwards to that dataset, which is created on
 * first access and held in a static field, so all instances share the same tables. Loading goes
 * through FillTables, which skips the reload when the dataset was last filled completely by the
 * same base manager, unless a forced fill is requested.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using TalvaVo.DBManager;

namespace TalvaVo.ForesTax.Data {

  public class ForesTaxDesignPerformDS : Component, IListSource, ISupportInitialize  {

    public ForesTaxDesignPerformDS(IContainer container)
      : this() {
      container.Add(this);
    }

    public ForesTaxDesignPerformDS() {
      InitializeComponent();
    }

    public bool ContainsListCollection {
      get {
        return ((IListSource)DataSet).ContainsListCollection;
      }
    }

    public DataSet DataSet {
      get {
        if (foresTaxDesignPerformDSet == null) {
          foresTaxDesignPerformDSet = new ForesTaxDesignPerformDataSet();
        }
        return foresTaxDesignPerformDSet;
      }
    }

    public bool FillCompleted {
      get {
        return ((ForesTaxDesignPerformDataSet)DataSet).FillCompleted;
      }
    }

    public void BeginInit() {
      ((ForesTaxDesignPerformDataSet)DataSet).BeginInit();
    }

    public void EndInit() {
      ((ForesTaxDesignPerformDataSet)DataSet).EndInit();
    }

    public bool FilledByBaseManager(IDBMBaseManager baseManager) {
      // The manager is matched by hash code, so another manager object with an equal hash counts
      // as the same one. An incomplete fill always gives false, so the next FillTables reloads.
      return ((ForesTaxDesignPerformDataSet)DataSet).BaseManagerHCode == baseManager.GetHashCode() && FillCompleted;
    }

    public void FillTable(IDBMBaseManager baseManager, int dsTableIndex) {
      ((ForesTaxDesignPerformDataSet)DataSet).FillTable(baseManager, dsTableIndex);
    }

    public void FillTables(IDBMBaseManager baseManager) {
      // Not forced, so once the tables are filled, repeat calls with the same manager do nothing.
      FillTables(baseManager, false);
    }

    public void FillTables(IDBMBaseManager baseManager, bool forceFill) {
      if (!FilledByBaseManager(baseManager) || forceFill) {
        ((ForesTaxDesignPerformDataSet)DataSet).FillTables(baseManager);
      }
    }

    public int FindTableIndex(String dsTableName) {
      return ((ForesTaxDesignPerformDataSet)DataSet).FindTableIndex(dsTableName);
    }

    public IList GetList() {
      return ((IListSource)DataSet).GetList();
    }

    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
    }

    public static readonly string[] DB_TABLE_NAMES = {
      "F_PLAN_TYPE", 
      "F_MEASURE", 
      "F_ACTIVITY", 
      "V_UNIT", 
      "F_DIFFICULTY_DIC", 
      "C_PLAN_GRP", 
      "F_SPACING_DIC", 
      "F_PLAN_DEFAULT_COST" };

    public static readonly string[] TABLE_NAMES = {
      "PLAN_TYPE", 
      "MEASURE", 
      "ACTIVITY", 
      "V_UNIT", 
      "DIFFICULTY_DIC", 
      "C_PLAN_GRP", 
      "SPACING_DIC", 
      "PLAN_DEFAULT_COST" };

    /// <summary>
    /// Static, so the dataset and its filled state are kept beyond any one component and are seen
    /// by every instance.
    /// </summary>
    static ForesTaxDesignPerformDataSet foresTaxDesignPerformDSet = null;
    private System.ComponentModel.Container components;
  }

}
