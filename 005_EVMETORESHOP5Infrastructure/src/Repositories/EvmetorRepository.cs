/*
 * Wraps an Entity Framework context with a small data-access API, where each instance sets its
 * connection string and a ten-minute command timeout when it is built. The connection string is
 * either a static alternate string set through SetAbStr or the default string with a timeout
 * clause appended. Add, Update, UpdateProperties and Remove only change the states of tracked
 * entities, so nothing reaches the database until Save calls SaveChanges, which also reshapes the
 * errors it throws. The Query overloads all funnel into one method that stacks filters, counts,
 * orders and pages a deferred IQueryable, while the raw SQL helpers send text through the
 * context's own connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Validation;
using System.Data.SqlClient;
using EVMETOR.ESHOP5.Common;
using EVMETOR.ESHOP5.Entity;

namespace EVMETOR.ESHOP5.Infrastructure.Repositories
{
    public partial class EvmetorRepository : EvmetorDbContext
    {
        /// <summary>
        /// 根据连接类型确定返回默认连接字符串还是AB数据库连接字符串
        /// </summary>
        private static string ConnectString
        {
            // Runs on every constructor call, so a change made through SetAbStr affects only
            // instances created afterwards.
            get {
                // The alternate string is used only when the connection type is AB and a non-empty
                // string has been stored; otherwise control falls through to the default string.
                if (EVMETOR.Common.WebHelper.GetConType() == EVMETOR.Common.EnumConType.AB && !string.IsNullOrEmpty(_abConnectString))
                {
                    return _abConnectString;
                }
                else
                {
                    // The default string is rewritten in its static field, so the timeout clause
                    // is appended at most once; later reads find "Connect Timeout" and return the
                    // field unchanged.
                    if (!_defaultConnectString.Contains(@"Connect Timeout"))
                    {
                        // Keeps exactly one separator: "a=b;" gets the clause added directly,
                        // while "a=b" becomes "a=b;" plus the clause.
                        if (_defaultConnectString.Substring(_defaultConnectString.Length - 1) == ";"){
                            _defaultConnectString += _defaultConnetTimeout;
                        }else{
                            _defaultConnectString = _defaultConnectString + ";" + _defaultConnetTimeout;
                        }
                    }

                    return _defaultConnectString;
                }
            }
        }


        public EvmetorRepository()
        {
            // Set before the connection is first used, so every query and save on this context
            // goes to the chosen database.
            base.Database.Connection.ConnectionString = ConnectString;
            // The value is in seconds: 10*60 gives 600 seconds, ten minutes, for each command this
            // context runs.
            base.Database.CommandTimeout = 10*60;
        }

        /// <summary>
        /// 设置Ab数据库的连接字符串
        /// </summary>
        /// <param name="str"></param>
        public static void SetAbStr(string str)
        {
            // The value is stored in a static field shared by all instances; it takes effect only
            // when the connection type is AB and the string is non-empty.
            _abConnectString = str;
        }

        /// <summary>
        /// 执行查询的过程 查询操作使用未提交的事务隔离级别
        /// </summary>
        /// <typeparam name="TModel"></typeparam>
        /// <param name="sql"></param> 
        /// <param name="parameters"></param>
        /// <returns></returns>
        public virtual List<TModel> QueryReadUncommitted<TModel>(string sql, params SqlParameter[] parameters)
        {
            // Read-uncommitted lets the query read rows that other transactions have not yet
            // committed, without waiting on their locks.
            using (var tran = Database.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted))
            {
                try
                {
                    // ToList runs the query at once, so all rows are read inside the transaction
                    // before the commit.
                    var result = Database.SqlQuery<TModel>(sql, parameters).ToList();
                    tran.Commit();
                    return result;
                }
                catch (Exception ex)
                {
                    // The transaction is rolled back before the exception is passed on to the
                    // caller.
                    tran.Rollback();
                    throw ex;
                }
            }
        }

        /// <summary>
        /// 使用SQL语句查询数据为: System.Data.DataSet
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public virtual DataSet SqlQueryForDataTable(string sql, params SqlParameter[] parameters)
        {
            //由Entity Framework打开的数据库连接
            DbConnection dbConnection = Database.Connection;

            // 创建游离状态的查询命令
            using (DbCommand dbCommand = dbConnection.CreateCommand())
            {
                // 添加SQL语句
                dbCommand.CommandText = sql;
                //增加参数化查询的特征参数
                dbCommand.Parameters.AddRange(parameters);
                //实例化要返回的DataSet
                DataSet dataSet = new DataSet();

                // 以与数据库无关的方式使用连接，创建数据连接适配器
                using (var da = DbProviderFactories.GetFactory(dbConnection).CreateDataAdapter())
                {
                    //设置数据查询命令
                    da.SelectCommand = dbCommand;
                    //填充数据
                    da.Fill(dataSet);
                }

                // DataAdapter.Fill opens the connection if it is closed and closes it again
                // afterwards; each result set of the SQL becomes one table in the returned
                // DataSet.
                return dataSet;
            }
        }

        /// <summary>
        /// 保存上下文中的所有更改
        /// </summary>
        /// <returns></returns> 
        public virtual int Save()
        {
            // Only Save writes pending Add, Update and Remove changes, and it returns the number
            // of affected rows that SaveChanges reports.
            try
            {
                return SaveChanges();
            }
            catch (DbEntityValidationException ex)
            {
                // Every validation error is folded into one message: one formatted line per
                // failing entity (type name and state), followed by one line per property error.
                string message = string.Empty;
                foreach (var eve in ex.EntityValidationErrors)
                {
                    message += string.Format(Message.DbEntityValidationError, eve.Entry.Entity.GetType().Name, eve.Entry.State);

                    foreach (var ve in eve.ValidationErrors)
                    {
                        message += string.Format(Message.DbEntityValidationErrorMessage, ve.PropertyName, ve.ErrorMessage);
                    }
                }
                // The new exception carries only the built message, not the original list of
                // validation results.
                throw new DbEntityValidationException(message);
            }
            catch (Exception ex)
            {
                // Looks for the deepest exception up to two levels down and throws that instead of
                // the outer wrapper.
                if (ex.InnerException != null)
                {
                    if (ex.InnerException.InnerException != null)
                    {
                        // A SqlException with error number 8152, which the code treats as a value
                        // longer than its column allows, is replaced by an exception with the
                        // configured max-length message.
                        if (ex.InnerException.InnerException is SqlException)
                        {
                            //最大长度
                            if (((SqlException)ex.InnerException.InnerException).Number == 8152)
                            {
                                throw new Exception(Message.LargerMaxLengthString);
                            }
                        }
                        // Any other exception two levels down is thrown as it is.
                        throw ex.InnerException.InnerException;
                    }
                    throw ex.InnerException;
                }
                throw ex;
            }
        }

        /// <summary>
        /// 删除实体
        /// </summary>
        /// <typeparam name="TEntity"></typeparam>
        /// <param name="entity">要被删除的实体</param>
        public virtual void Remove<TEntity>(TEntity entity) where TEntity : BaseEntity
        {
            // Works in two ways: an instance the context already tracks is removed through the
            // set, and any other instance is attached and marked Deleted, so Save deletes it by
            // key without loading it first.
            var set = Set<TEntity>();
            IEnumerable<System.Data.Entity.Infrastructure.DbEntityEntry<TEntity>> localDbEntiryEntries = ChangeTracker.Entries<TEntity>();
            if (localDbEntiryEntries.Any(e => object.ReferenceEquals(e.Entity, entity)))
            {
                set.Remove(entity);
            }
            else
            {
                // Attach throws if a different instance with the same key is already tracked;
                // unlike Update, this method does not detach such an entry first.
                set.Attach(entity);
                Entry(entity).State = EntityState.Deleted;
            }
        }

        /// <summary>
        /// 批量删除实体
        /// </summary>
        /// <typeparam name="TEntity"></typeparam>
        /// <param name="entities"></param>
        public virtual void Remove<TEntity>(List<TEntity> entities) where TEntity : BaseEntity
        {
            // Calls the single-entity Remove for each item, so each item is handled as tracked or
            // attached in the same way.
            entities.ForEach(e =>
            {
                Remove(e);
            });
        }

        /// <summary>
        /// 添加一个新的实体
        /// </summary>
        /// <typeparam name="TEntity"></typeparam>
        /// <param name="entity"></param>
        public virtual void Add<TEntity>(TEntity entity) where TEntity : BaseEntity
        {
            // The entity is marked Added and is inserted on the next Save.
            var set = Set<TEntity>();
            set.Add(entity);
        }

        /// <summary>
        /// 新增一批实体
        /// </summary>
        /// <typeparam name="TEntity"></typeparam>
        /// <param name="entities"></param>
        public virtual void Add<TEntity>(List<TEntity> entities) where TEntity : BaseEntity
        {
            // AddRange marks every item Added in one call; the rows are inserted on the next Save.
            var set = Set<TEntity>();
            set.AddRange(entities);
        }

        /// <summary>
        /// 更新实体
        /// </summary>
        /// <typeparam name="TEntity"></typeparam>
        /// <param name="entity"></param>
        public virtual void Update<TEntity>(TEntity entity) where TEntity : BaseEntity
        {
            // Changes nothing when this very instance is already tracked; its state stays whatever
            // change tracking has recorded.
            var set = Set<TEntity>();

            var localDbEntiryEntries = ChangeTracker.Entries<TEntity>();
            if (!localDbEntiryEntries.Any(e => object.ReferenceEquals(e.Entity, entity)))
            {
                // An entry that BaseEntity.Equals matches to the incoming instance is detached
                // first, so that attaching the new instance does not clash with it.
                var dbEntityEntry = localDbEntiryEntries.FirstOrDefault(e => e.Entity.Equals(entity));
                if (dbEntityEntry != null)
                    Entry(dbEntityEntry.Entity).State = EntityState.Detached;
                set.Attach(entity);
                // Modified marks every property changed, so Save writes all columns from this
                // instance.
                Entry(entity).State = EntityState.Modified;
            }
        }

        /// <summary>
        /// 更新实体属性
        /// </summary>
        /// <typeparam name="TEntity"></typeparam>
        /// <param name="entity"></param>
        /// <param name="updateProps">属性列表集合 如 p => p.UserName</param>
        public virtual void UpdateProperties<TEntity>(TEntity entity, List<Expression<Func<TEntity, object>>> updateProps) where TEntity : BaseEntity
        {
            var set = Set<TEntity>();

            var localDbEntiryEntries = ChangeTracker.Entries<TEntity>();
            // The same detach-then-attach step as in Update, but without setting a state, so only
            // the properties chosen below are marked.
            if (!localDbEntiryEntries.Any(e => object.ReferenceEquals(e.Entity, entity)))
            {
                var dbEntityEntry = localDbEntiryEntries.FirstOrDefault(e => e.Entity.Equals(entity));
                if (dbEntityEntry != null)
                    Entry(dbEntityEntry.Entity).State = EntityState.Detached;
                set.Attach(entity);
            }
            // A null or empty list falls back to a whole-entity update, as in Update.
            if (updateProps != null && updateProps.Count > 0)
            {
                updateProps.ForEach(exp =>
                {
                    // Only the listed properties are written on Save; p => p.UserName, for
                    // example, updates just that column.
                    Entry(entity).Property(exp).IsModified = true;
                });
            }
            else
            {
                Entry(entity).State = EntityState.Modified;
            }
        }

        /// <summary>
        /// 批量更新实体
        /// </summary>
        /// <typeparam name="TEntity"></typeparam>
        /// <param name="entities"></param>
        public virtual void Update<TEntity>(List<TEntity> entities) where TEntity : BaseEntity
        {
            // Applies the single-entity Update to each item in list order.
            entities.ForEach(e => 
            {
                Update<TEntity>(e);
            });
        }

        /// <summary>
        /// 批量更新实体
        /// </summary>
        /// <typeparam name="TEntity"></typeparam>
        /// <param name="entities"></param>
        /// <param name="updateProps"></param>
        public virtual void UpdateProperties<TEntity>(List<TEntity> entities, List<Expression<Func<TEntity, object>>> updateProps) where TEntity : BaseEntity
        {
            // Every entity gets the same property list, so all of them update the same columns.
            entities.ForEach(e => 
            {
                UpdateProperties<TEntity>(e, updateProps);
            });
        }

        /// <summary>
        /// 使用lambda表达式查询数据
        /// </summary>
        /// <typeparam name="TEntity"></typeparam>
        /// <typeparam name="TProperty"></typeparam>
        /// <param name="lstExpWhere"></param>
        /// <param name="expOrderBy"></param>
        /// <param name="asc"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="total"></param>
        /// <returns></returns>
        public virtual IQueryable<TEntity> Query<TEntity, TProperty>(List<Expression<Func<TEntity, bool>>> lstExpWhere, Expression<Func<TEntity, TProperty>> expOrderBy, bool asc, int? pageIndex, int? pageSize, out int total) where TEntity : BaseEntity
        {
            var set = Set<TEntity>();

            var queryResult = set.AsQueryable();
            // total stays 0 unless both paging values are given.
            total = 0;
            if (lstExpWhere != null)
            {
                // Null filters are dropped, and the rest are combined as successive Where calls,
                // so a row must match all of them.
                lstExpWhere = lstExpWhere.Where(w => w != null).ToList();
                foreach (Expression<Func<TEntity, bool>> exp in lstExpWhere)
                {
                    queryResult = queryResult.Where(exp);
                }
            }

            if (pageIndex.HasValue && pageSize.HasValue)
            {
                // The count runs right away, after filtering but before ordering and paging, so it
                // counts every matching row rather than just one page.
                total = queryResult.Count();
            }

            // With no order expression the rows keep the order of the underlying query.
            if (expOrderBy != null)
            {
                if (asc)
                {
                    queryResult = queryResult.OrderBy(expOrderBy);
                }
                else
                {
                    queryResult = queryResult.OrderByDescending(expOrderBy);
                }
            }

            if (pageIndex.HasValue && pageSize.HasValue)
            {
                // pageIndex starts at 1: pageIndex 3 with pageSize 20 skips 40 rows and takes the
                // next 20.
                queryResult = queryResult.Skip(pageSize.Value * (pageIndex.Value - 1)).Take(pageSize.Value);
            }
            // The query is deferred; it runs only when the caller enumerates it.
            return queryResult;
        }

        /// <summary>
        /// 使用lambda表达式查询数据 按条件排序
        /// </summary>
        /// <typeparam name="TEntity"></typeparam>
        /// <typeparam name="TProperty"></typeparam>
        /// <param name="lstExpWhere"></param>
        /// <param name="expOrderBy"></param>
        /// <param name="asc"></param>
        /// <returns></returns>
        public virtual IQueryable<TEntity> Query<TEntity, TProperty>(List<Expression<Func<TEntity, bool>>> lstExpWhere, Expression<Func<TEntity, TProperty>> expOrderBy, bool asc) where TEntity : BaseEntity
        {
            int total;
            // Passing null for both paging values skips the count and paging, so the local total
            // is never used.
            var dataResul = Query<TEntity, TProperty>(lstExpWhere, expOrderBy, asc, null, null, out total);
            return dataResul;
        }

        /// <summary>
        /// 使用lambda表达式查询数据
        /// </summary>
        /// <typeparam name="TEntity"></typeparam>
        /// <typeparam name="TProperty"></typeparam>
        /// <param name="expWhere"></param>
        /// <param name="expOrderBy"></param>
        /// <param name="asc"></param>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="total"></param>
        /// <returns></returns>
        public virtual IQueryable<TEntity> Query<TEntity, TProperty>(Expression<Func<TEntity, bool>> expWhere, Expression<Func<TEntity, TProperty>> expOrderBy, bool asc, int? pageIndex, int? pageSize, out int total) where TEntity : BaseEntity
        {
            List<Expression<Func<TEntity, bool>>> lstExpWhere = new List<Expression<Func<TEntity, bool>>>();
            // Wraps the single filter in a list; a null filter is dropped by the list overload, so
            // no filter applies.
            lstExpWhere.Add(expWhere);
            var dataResul = Query<TEntity, TProperty>(lstExpWhere, expOrderBy, asc, pageIndex, pageSize, out total);
            return dataResul;
        }

        /// <summary>
        /// 使用lambda表达式查询数据
        /// </summary>
        /// <typeparam name="TEntity"></typeparam>
        /// <typeparam name="TProperty"></typeparam>
        /// <param name="expWhere"></param>
        /// <param name="expOrderBy"></param>
        /// <param name="asc"></param>
        /// <returns></returns>
        public virtual IQueryable<TEntity> Query<TEntity, TProperty>(Expression<Func<TEntity, bool>> expWhere, Expression<Func<TEntity, TProperty>> expOrderBy, bool asc) where TEntity : BaseEntity
        {
            List<Expression<Func<TEntity, bool>>> lstExpWhere = new List<Expression<Func<TEntity, bool>>>();
            lstExpWhere.Add(expWhere);
            int total;
            var dataResul = Query<TEntity, TProperty>(lstExpWhere, expOrderBy, asc, null, null, out total);
            return dataResul;
        }

        /// <summary>
        /// 根据key查询
        /// </summary>
        /// <typeparam name="TEntity"></typeparam>
        /// <param name="id">表主键成员列组成数组 DbContext.Student=>new object[]{1}DbContext.Student 切分为联合主键</param>
        /// <returns></returns>
        public virtual TEntity QueryById<TEntity>(params object[] id) where TEntity : BaseEntity
        {
            // Checked first so that Find always gets at least one key value.
            if (id == null)
            {
                throw new ArgumentNullException("参数:id不能为null");
            }

            if (id.Length == 0)
            {
                throw new ArgumentException("参数错误:没有为查询提供必要的条件!");
            }
            // Find looks in the tracked entities first and queries the database only if needed;
            // the values must follow the key order, and it returns null when no row matches.
            var query = Set<TEntity>().Find(id);
            return query;
        }
    }
}
