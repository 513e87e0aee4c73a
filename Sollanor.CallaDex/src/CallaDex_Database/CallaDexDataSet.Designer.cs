namespace CallaDex_Database
{
    using System;

    [Serializable, System.Diagnostics.DebuggerStepThrough, System.ComponentModel.ToolboxItem(true), System.ComponentModel.DesignerCategory("code")]
    public class CallaDexDataSet : System.Data.DataSet
    {
        private RulesDataTable tableRules;

        [System.Diagnostics.DebuggerNonUserCodeAttribute, System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden), System.ComponentModel.Browsable(false)]
        public RulesDataTable Rules
        {
            get
            {
                return this.tableRules;
            }
        }

        protected override bool ShouldSerializeRelations()
        {
            return false;
        }

        public CallaDexDataSet()
        {
            this.InitClass();
            System.ComponentModel.CollectionChangeEventHandler handler = new System.ComponentModel.CollectionChangeEventHandler(this.SchemaChanged);
            this.Tables.CollectionChanged += handler;
            this.Relations.CollectionChanged += handler;
        }

        public override System.Data.DataSet Clone()
        {
            CallaDexDataSet srcDataSet = (CallaDexDataSet) base.Clone();
            srcDataSet.InitVars();
            return srcDataSet;
        }

        protected CallaDexDataSet(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            string strSchema = (string) info.GetValue("XmlSchema", typeof(string));
            if (strSchema != null)
            {
                System.Data.DataSet ds = new System.Data.DataSet();
                ds.ReadXmlSchema(new System.Xml.XmlTextReader(new System.IO.StringReader(strSchema)));
                if (ds.Tables["Rules"] != null)
                {
                    this.Tables.Add(new RulesDataTable(ds.Tables["Rules"]));
                }
                this.DataSetName = ds.DataSetName;
                this.Prefix = ds.Prefix;
                this.Namespace = ds.Namespace;
                this.Locale = ds.Locale;
                this.CaseSensitive = ds.CaseSensitive;
                this.EnforceConstraints = ds.EnforceConstraints;
                this.Merge(ds, false, System.Data.MissingSchemaAction.Add);
                this.InitVars();
            }
            else
            {
                this.InitClass();
            }
            this.GetSerializationData(info, context);
            System.ComponentModel.CollectionChangeEventHandler handler = new System.ComponentModel.CollectionChangeEventHandler(this.SchemaChanged);
            this.Tables.CollectionChanged += handler;
            this.Relations.CollectionChanged += handler;
        }

        protected override bool ShouldSerializeTables()
        {
            return false;
        }

        protected override System.Xml.Schema.XmlSchema GetSchemaSerializable()
        {
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            this.WriteXmlSchema(new System.Xml.XmlTextWriter(stream, null));
            stream.Position = 0L;
            return System.Xml.Schema.XmlSchema.Read(new System.Xml.XmlTextReader(stream), null);
        }

        internal void InitVars()
        {
            this.tableRules = (RulesDataTable) base.Tables["Rules"];
            if (this.tableRules != null)
            {
                this.tableRules.InitVars();
            }
        }

        private void InitClass()
        {
            this.DataSetName = "CallaDexDataSet";
            this.Prefix = "";
            this.Namespace = "http://www.tempuri.org/CallaDexDataSet.xsd";
            this.Locale = new System.Globalization.CultureInfo("sv-SE");
            this.CaseSensitive = false;
            this.EnforceConstraints = true;
            this.tableRules = new RulesDataTable();
            this.Tables.Add(this.tableRules);
        }

        private bool ShouldSerializeRules()
        {
            return false;
        }

        private void SchemaChanged(object sender, System.ComponentModel.CollectionChangeEventArgs e)
        {
            if(e.Action == System.ComponentModel.CollectionChangeAction.Remove)
            {
                this.InitVars();
            }
        }

        protected override void ReadXmlSerializable(System.Xml.XmlReader reader)
        {
            this.Reset();
            System.Data.DataSet ds = new System.Data.DataSet();
            ds.ReadXml(reader);
            if (ds.Tables["Rules"] != null)
            {
                this.Tables.Add(new RulesDataTable(ds.Tables["Rules"]));
            }
            this.DataSetName = ds.DataSetName;
            this.Prefix = ds.Prefix;
            this.Namespace = ds.Namespace;
            this.Locale = ds.Locale;
            this.CaseSensitive = ds.CaseSensitive;
            this.EnforceConstraints = ds.EnforceConstraints;
            this.Merge(ds, false, System.Data.MissingSchemaAction.Add);
            this.InitVars();
        }

        [System.Diagnostics.DebuggerStepThrough]
        public class RulesDataTable : System.Data.DataTable, System.Collections.IEnumerable
        {
            private System.Data.DataColumn columnActive;
            private System.Data.DataColumn columnExtractText;
            private System.Data.DataColumn columnMatchText;
            private System.Data.DataColumn columnName;
            private System.Data.DataColumn columnRefreshAt;
            private System.Data.DataColumn columnRefreshInterval;
            private System.Data.DataColumn columnRuleID;
            private System.Data.DataColumn columnSource;
            private System.Data.DataColumn columnSourceTypeID;
            private System.Data.DataColumn columnSplitText;
            private System.Data.DataColumn columnStartAt;
            private RulesRowChangeEventHandler rulesRowChangedEvent;
            private RulesRowChangeEventHandler rulesRowChangingEvent;
            private RulesRowChangeEventHandler rulesRowDeletedEvent;
            private RulesRowChangeEventHandler rulesRowDeletingEvent;

            [System.Diagnostics.DebuggerNonUserCodeAttribute, System.ComponentModel.Browsable(false)]
            public int Count
            {
                get
                {
                    return this.Rows.Count;
                }
            }

            public event RulesRowChangeEventHandler RulesRowChanged
            {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add
                {
                    this.rulesRowChangedEvent = (RulesRowChangeEventHandler) System.Delegate.Combine(this.rulesRowChangedEvent, value);
                }
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove
                {
                    this.rulesRowChangedEvent = (RulesRowChangeEventHandler) System.Delegate.Remove(this.rulesRowChangedEvent, value);
                }
            }

            public event RulesRowChangeEventHandler RulesRowChanging
            {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add
                {
                    this.rulesRowChangingEvent = (RulesRowChangeEventHandler) System.Delegate.Combine(this.rulesRowChangingEvent, value);
                }
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove
                {
                    this.rulesRowChangingEvent = (RulesRowChangeEventHandler) System.Delegate.Remove(this.rulesRowChangingEvent, value);
                }
            }

            public event RulesRowChangeEventHandler RulesRowDeleted
            {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add
                {
                    this.rulesRowDeletedEvent = (RulesRowChangeEventHandler) System.Delegate.Combine(this.rulesRowDeletedEvent, value);
                }
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove
                {
                    this.rulesRowDeletedEvent = (RulesRowChangeEventHandler) System.Delegate.Remove(this.rulesRowDeletedEvent, value);
                }
            }

            public event RulesRowChangeEventHandler RulesRowDeleting
            {
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                add
                {
                    this.rulesRowDeletingEvent = (RulesRowChangeEventHandler) System.Delegate.Combine(this.rulesRowDeletingEvent, value);
                }
                [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
                remove
                {
                    this.rulesRowDeletingEvent = (RulesRowChangeEventHandler) System.Delegate.Remove(this.rulesRowDeletingEvent, value);
                }
            }

            internal System.Data.DataColumn ActiveColumn
            {
                get
                {
                    return this.columnActive;
                }
            }

            internal System.Data.DataColumn ExtractTextColumn
            {
                get
                {
                    return this.columnExtractText;
                }
            }

            internal System.Data.DataColumn MatchTextColumn
            {
                get
                {
                    return this.columnMatchText;
                }
            }

            internal System.Data.DataColumn NameColumn
            {
                get
                {
                    return this.columnName;
                }
            }

            internal System.Data.DataColumn RefreshAtColumn
            {
                get
                {
                    return this.columnRefreshAt;
                }
            }

            internal System.Data.DataColumn RefreshIntervalColumn
            {
                get
                {
                    return this.columnRefreshInterval;
                }
            }

            internal System.Data.DataColumn RuleIDColumn
            {
                get
                {
                    return this.columnRuleID;
                }
            }

            internal System.Data.DataColumn SourceColumn
            {
                get
                {
                    return this.columnSource;
                }
            }

            internal System.Data.DataColumn SourceTypeIDColumn
            {
                get
                {
                    return this.columnSourceTypeID;
                }
            }

            internal System.Data.DataColumn SplitTextColumn
            {
                get
                {
                    return this.columnSplitText;
                }
            }

            internal System.Data.DataColumn StartAtColumn
            {
                get
                {
                    return this.columnStartAt;
                }
            }

            public RulesRow this[int index]
            {
                get
                {
                    return (RulesRow) this.Rows[index];
                }
            }

            public System.Collections.IEnumerator GetEnumerator()
            {
                return this.Rows.GetEnumerator();
            }

            public override System.Data.DataTable Clone()
            {
                RulesDataTable cln = (RulesDataTable) base.Clone();
                cln.InitVars();
                return cln;
            }

            internal RulesDataTable() : base("Rules")
            {
                this.InitClass();
            }

            internal RulesDataTable(System.Data.DataTable table) : base(table.TableName)
            {
                if (table.CaseSensitive != table.DataSet.CaseSensitive)
                {
                    this.CaseSensitive = table.CaseSensitive;
                }
                if (table.Locale.ToString() != table.DataSet.Locale.ToString())
                {
                    this.Locale = table.Locale;
                }
                if (table.Namespace != table.DataSet.Namespace)
                {
                    this.Namespace = table.Namespace;
                }
                this.Prefix = table.Prefix;
                this.MinimumCapacity = table.MinimumCapacity;
                this.DisplayExpression = table.DisplayExpression;
            }

            protected override System.Data.DataTable CreateInstance()
            {
                return new RulesDataTable();
            }

            internal void InitVars()
            {
                this.columnActive = base.Columns["Active"];
                this.columnExtractText = base.Columns["ExtractText"];
                this.columnMatchText = base.Columns["MatchText"];
                this.columnName = base.Columns["Name"];
                this.columnRefreshAt = base.Columns["RefreshAt"];
                this.columnRefreshInterval = base.Columns["RefreshInterval"];
                this.columnRuleID = base.Columns["RuleID"];
                this.columnSource = base.Columns["Source"];
                this.columnSourceTypeID = base.Columns["SourceTypeID"];
                this.columnSplitText = base.Columns["SplitText"];
                this.columnStartAt = base.Columns["StartAt"];
            }

            private void InitClass()
            {
                this.columnActive = new System.Data.DataColumn("Active", typeof(bool), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnActive);
                this.columnExtractText = new System.Data.DataColumn("ExtractText", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnExtractText);
                this.columnMatchText = new System.Data.DataColumn("MatchText", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnMatchText);
                this.columnName = new System.Data.DataColumn("Name", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnName);
                this.columnRefreshAt = new System.Data.DataColumn("RefreshAt", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnRefreshAt);
                this.columnRefreshInterval = new System.Data.DataColumn("RefreshInterval", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnRefreshInterval);
                this.columnRuleID = new System.Data.DataColumn("RuleID", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnRuleID);
                this.columnSource = new System.Data.DataColumn("Source", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnSource);
                this.columnSourceTypeID = new System.Data.DataColumn("SourceTypeID", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnSourceTypeID);
                this.columnSplitText = new System.Data.DataColumn("SplitText", typeof(string), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnSplitText);
                this.columnStartAt = new System.Data.DataColumn("StartAt", typeof(int), null, System.Data.MappingType.Element);
                base.Columns.Add(this.columnStartAt);
                this.Constraints.Add(new System.Data.UniqueConstraint("Constraint1", new System.Data.DataColumn[] { this.columnRuleID }, true));
                this.columnRuleID.AutoIncrement = true;
                this.columnRuleID.AllowDBNull = false;
                this.columnRuleID.Unique = true;
            }

            public RulesRow NewRulesRow()
            {
                return (RulesRow) this.NewRow();
            }

            public void AddRulesRow(RulesRow row)
            {
                this.Rows.Add(row);
            }

            public RulesRow AddRulesRow(bool Active, string ExtractText, string MatchText, string Name, int RefreshAt, int RefreshInterval, string Source, int SourceTypeID, string SplitText, int StartAt)
            {
                RulesRow rowRulesRow = (RulesRow) this.NewRow();
                rowRulesRow.ItemArray = new object[] { 
                    Active, ExtractText, MatchText, Name, RefreshAt, RefreshInterval, null, Source, SourceTypeID, SplitText, 
                    StartAt
                 };
                this.Rows.Add(rowRulesRow);
                return rowRulesRow;
            }

            public RulesRow FindByRuleID(int RuleID)
            {
                return (RulesRow) this.Rows.Find(new object[] { RuleID });
            }

            protected override System.Data.DataRow NewRowFromBuilder(System.Data.DataRowBuilder builder)
            {
                return new RulesRow(builder);
            }

            protected override System.Type GetRowType()
            {
                return typeof(RulesRow);
            }

            protected override void OnRowChanged(System.Data.DataRowChangeEventArgs e)
            {
                base.OnRowChanged(e);
                if (this.rulesRowChangedEvent != null)
                {
                    this.rulesRowChangedEvent(this, new RulesRowChangeEvent((RulesRow) e.Row, e.Action));
                }
            }

            protected override void OnRowChanging(System.Data.DataRowChangeEventArgs e)
            {
                base.OnRowChanging(e);
                if (this.rulesRowChangingEvent != null)
                {
                    this.rulesRowChangingEvent(this, new RulesRowChangeEvent((RulesRow) e.Row, e.Action));
                }
            }

            protected override void OnRowDeleted(System.Data.DataRowChangeEventArgs e)
            {
                base.OnRowDeleted(e);
                if (this.rulesRowDeletedEvent != null)
                {
                    this.rulesRowDeletedEvent(this, new RulesRowChangeEvent((RulesRow) e.Row, e.Action));
                }
            }

            protected override void OnRowDeleting(System.Data.DataRowChangeEventArgs e)
            {
                base.OnRowDeleting(e);
                if (this.rulesRowDeletingEvent != null)
                {
                    this.rulesRowDeletingEvent(this, new RulesRowChangeEvent((RulesRow) e.Row, e.Action));
                }
            }

            public void RemoveRulesRow(RulesRow row)
            {
                this.Rows.Remove(row);
            }
        }

        [System.Diagnostics.DebuggerStepThrough]
        public class RulesRow : System.Data.DataRow
        {
            private RulesDataTable tableRules;

            public bool Active
            {
                get
                {
                    try
                    {
                        return (bool) base[this.tableRules.ActiveColumn];
                    }
                    catch (System.InvalidCastException e)
                    {
                        throw new System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set
                {
                    base[this.tableRules.ActiveColumn] = value;
                }
            }

            public string ExtractText
            {
                get
                {
                    try
                    {
                        return (string) base[this.tableRules.ExtractTextColumn];
                    }
                    catch (System.InvalidCastException e)
                    {
                        throw new System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set
                {
                    base[this.tableRules.ExtractTextColumn] = value;
                }
            }

            public string MatchText
            {
                get
                {
                    try
                    {
                        return (string) base[this.tableRules.MatchTextColumn];
                    }
                    catch (System.InvalidCastException e)
                    {
                        throw new System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set
                {
                    base[this.tableRules.MatchTextColumn] = value;
                }
            }

            public string Name
            {
                get
                {
                    try
                    {
                        return (string) base[this.tableRules.NameColumn];
                    }
                    catch (System.InvalidCastException e)
                    {
                        throw new System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set
                {
                    base[this.tableRules.NameColumn] = value;
                }
            }

            public int RefreshAt
            {
                get
                {
                    try
                    {
                        return (int) base[this.tableRules.RefreshAtColumn];
                    }
                    catch (System.InvalidCastException e)
                    {
                        throw new System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set
                {
                    base[this.tableRules.RefreshAtColumn] = value;
                }
            }

            public int RefreshInterval
            {
                get
                {
                    try
                    {
                        return (int) base[this.tableRules.RefreshIntervalColumn];
                    }
                    catch (System.InvalidCastException e)
                    {
                        throw new System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set
                {
                    base[this.tableRules.RefreshIntervalColumn] = value;
                }
            }

            public int RuleID
            {
                get
                {
                    return (int) base[this.tableRules.RuleIDColumn];
                }
                set
                {
                    base[this.tableRules.RuleIDColumn] = value;
                }
            }

            public string Source
            {
                get
                {
                    try
                    {
                        return (string) base[this.tableRules.SourceColumn];
                    }
                    catch (System.InvalidCastException e)
                    {
                        throw new System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set
                {
                    base[this.tableRules.SourceColumn] = value;
                }
            }

            public int SourceTypeID
            {
                get
                {
                    try
                    {
                        return (int) base[this.tableRules.SourceTypeIDColumn];
                    }
                    catch (System.InvalidCastException e)
                    {
                        throw new System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set
                {
                    base[this.tableRules.SourceTypeIDColumn] = value;
                }
            }

            public string SplitText
            {
                get
                {
                    try
                    {
                        return (string) base[this.tableRules.SplitTextColumn];
                    }
                    catch (System.InvalidCastException e)
                    {
                        throw new System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set
                {
                    base[this.tableRules.SplitTextColumn] = value;
                }
            }

            public int StartAt
            {
                get
                {
                    try
                    {
                        return (int) base[this.tableRules.StartAtColumn];
                    }
                    catch (System.InvalidCastException e)
                    {
                        throw new System.Data.StrongTypingException("Cannot get value because it is DBNull.", e);
                    }
                }
                set
                {
                    base[this.tableRules.StartAtColumn] = value;
                }
            }

            public bool IsActiveNull()
            {
                return this.IsNull(this.tableRules.ActiveColumn);
            }

            public void SetActiveNull()
            {
                base[this.tableRules.ActiveColumn] = System.Convert.DBNull;
            }

            public bool IsExtractTextNull()
            {
                return this.IsNull(this.tableRules.ExtractTextColumn);
            }

            public void SetExtractTextNull()
            {
                base[this.tableRules.ExtractTextColumn] = System.Convert.DBNull;
            }

            public bool IsMatchTextNull()
            {
                return this.IsNull(this.tableRules.MatchTextColumn);
            }

            public void SetMatchTextNull()
            {
                base[this.tableRules.MatchTextColumn] = System.Convert.DBNull;
            }

            public bool IsNameNull()
            {
                return this.IsNull(this.tableRules.NameColumn);
            }

            public void SetNameNull()
            {
                base[this.tableRules.NameColumn] = System.Convert.DBNull;
            }

            public bool IsRefreshAtNull()
            {
                return this.IsNull(this.tableRules.RefreshAtColumn);
            }

            public void SetRefreshAtNull()
            {
                base[this.tableRules.RefreshAtColumn] = System.Convert.DBNull;
            }

            public bool IsRefreshIntervalNull()
            {
                return this.IsNull(this.tableRules.RefreshIntervalColumn);
            }

            public void SetRefreshIntervalNull()
            {
                base[this.tableRules.RefreshIntervalColumn] = System.Convert.DBNull;
            }

            public bool IsSourceNull()
            {
                return this.IsNull(this.tableRules.SourceColumn);
            }

            public void SetSourceNull()
            {
                base[this.tableRules.SourceColumn] = System.Convert.DBNull;
            }

            public bool IsSourceTypeIDNull()
            {
                return this.IsNull(this.tableRules.SourceTypeIDColumn);
            }

            public void SetSourceTypeIDNull()
            {
                base[this.tableRules.SourceTypeIDColumn] = System.Convert.DBNull;
            }

            public bool IsSplitTextNull()
            {
                return this.IsNull(this.tableRules.SplitTextColumn);
            }

            public void SetSplitTextNull()
            {
                base[this.tableRules.SplitTextColumn] = System.Convert.DBNull;
            }

            public bool IsStartAtNull()
            {
                return this.IsNull(this.tableRules.StartAtColumn);
            }

            public void SetStartAtNull()
            {
                base[this.tableRules.StartAtColumn] = System.Convert.DBNull;
            }

            internal RulesRow(System.Data.DataRowBuilder rb) : base(rb)
            {
                this.tableRules = (RulesDataTable) this.Table;
            }
        }

        [System.Diagnostics.DebuggerStepThrough]
        public class RulesRowChangeEvent : System.EventArgs
        {
            private CallaDexDataSet.RulesRow eventRow;
            private System.Data.DataRowAction eventAction;

            public RulesRowChangeEvent(CallaDexDataSet.RulesRow row, System.Data.DataRowAction action)
            {
                this.eventRow = row;
                this.eventAction = action;
            }

            public CallaDexDataSet.RulesRow Row
            {
                get
                {
                    return this.eventRow;
                }
            }

            public System.Data.DataRowAction Action
            {
                get
                {
                    return this.eventAction;
                }
            }
        }

        public delegate void RulesRowChangeEventHandler(object sender, RulesRowChangeEvent e);
    }
}
