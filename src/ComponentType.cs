/*
 * Defines string constants that name component types, grouped by area: organisation, users, access
 * control, modules, logging, coding, workflow, projects, messaging, news, resources and forums.
 * Every value equals its field name except Forum, whose value is lowercase. Because they are
 * const, the values are copied into referencing assemblies at compile time, so a changed value
 * only reaches assemblies that are rebuilt.
 */
namespace Wit
{
    /// <summary>
    /// 组件类型
    /// 
    /// 
    /// 只增加类型，但是不要删除或是修改掉已经存在的类型。
    /// </summary>
    public class ComponentType
    {
        //组
        /// <summary>
        /// Group，组织机构
        /// </summary>
        public const string Group = "Group";

        /// <summary>
        /// Role，角色
        /// </summary>
        public const string Role = "Role";

        //受控对象
        //用户
        public const string User = "User";
        public const string Person = "Person";

        //授权
        //组件对象访问控制
        public const string ACL = "ACL";
        public const string ACLLine = "ACLLine";

        //组件ACL
        public const string ComponentACL = "ComponentACL";


        //模块
        public const string Module = "Module";
        public const string ERPModuleGroup = "ERPModuleGroup";


        //日志
        public const string Log = "Log";

        public const string LOV = "LOV";


        //组件对象
        public const string ComponentFolder = "ComponentFolder";
        public const string ComponentObject = "ComponentObject";
        public const string ComponentObjectACL = "ComponentObjectACL";


        #region 编码系统
        /// <summary>
        /// 编码系统
        /// </summary>
        public const string Coder = "Coder";
        public const string CoderItem = "CoderItem";
        #endregion

        #region 流程引擎相关
        /// <summary>
        /// 流程类型
        /// </summary>
        public const string Workflow = "Workflow";
        /// <summary>
        /// 工作流的软件包
        /// </summary>
        public const string WFPackage = "WFPackage";
        /// <summary>
        /// The WF prefix is part of each value, so "WFProcess" and "Workflow" are separate keys
        /// with no textual relation a prefix match could rely on.
        /// </summary>
        public const string WFParticipant = "WFParticipant";
        public const string WFApplication = "WFApplication";
        public const string WFParameter = "WFParameter";
        public const string WFActivity = "WFActivity";
        public const string WFTransition = "WFTransition";

        public const string WFProcess = "WFProcess";
        public const string WFProcessPerformInfo = "WFProcessPerformInfo";
        public const string WFProcessAttach = "WFProcessAttach";


        public const string WFTask = "WFTask";
        public const string WFTaskPerform = "WFTaskPerform";


        #endregion

        //管理
        //项目管理
        public const string Project = "Project";
        public const string ProjectTask = "ProjectTask";
        public const string TaskTemplate = "TaskTemplate";

        //消息系统
        /// <summary>
        /// 电子邮件
        /// </summary>
        public const string Mail = "Mail";
        public const string Message = "Message";
        public const string MessageBody = "MessageBody";
        public const string MessageFolder = "MessageFolder";

        //新闻公告
        public const string News = "News";

        //资源系统
        public const string Resource = "Resource";


        //论坛
        public const string Forum = "forum";
        /// <summary>
        /// ForumSubject and ForumReply keep capitalised values while Forum's value above is all
        /// lowercase. Ordinary string equality is case-sensitive, so code matching on these values
        /// must use the exact casing.
        /// </summary>
        public const string ForumSubject = "ForumSubject";
        public const string ForumReply = "ForumReply";

    }
}
