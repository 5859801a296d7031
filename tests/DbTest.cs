/*
 * Gives each test a fresh SQLite file in the temp folder, built from the .sql scripts beside the
 * test assembly, and points the DbName environment variable at it. The helpers read and write that
 * file directly, each on its own connection, and Model builds a UID02203BM on a context of its
 * own. Parallel runs are off, because the variable is shared by the whole process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.UI;
using Ixlelin.UserPanel;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UID02203B.Tests
{
    /// <summary>Each test gets its own database file, made from the .sql scripts as the start makes it.</summary>
    public abstract class DbTest : IDisposable
    {
        protected readonly string DbFile = Path.Combine(Path.GetTempPath(), "UID02203B-" + Guid.NewGuid().ToString("N") + ".db");

        protected DbTest()
        {
            WebHost.CreateDatabase(DbFile, Path.GetDirectoryName(new Uri(typeof(DbTest).Assembly.CodeBase).LocalPath));
            Environment.SetEnvironmentVariable("DbName", DbFile);
        }

        public void Dispose()
        {
            // Deletes the file and every file whose name starts with it, such as the -wal and -shm
            // files that the WAL journal mode writes next to it.
            foreach (string file in Directory.GetFiles(Path.GetTempPath(), Path.GetFileName(DbFile) + "*")) File.Delete(file);
        }

        protected List<VContexts> Rows(string sql, params object[] values)
        {
            return VContexts.Query(DbFile, sql, values);
        }

        protected void Execute(string sql, params object[] values)
        {
            // No transaction is opened here, so the statement commits as it runs and Close has
            // nothing to roll back.
            StreamContext trans = new StreamContext(DbFile);
            trans.Execute(sql, values);
            trans.Close();
        }

        /// <summary>The model as the action sets it up, on a context of its own.</summary>
        protected UID02203BM Model(string logonId = "ADMIN")
        {
            UID02203BM model = new UID02203BM();
            model.Trans = new StreamContext(DbFile);
            model.ZZLOGON_ID = logonId;
            model.Initialize();
            return model;
        }
    }
}
