namespace EldaTor
{
    /// <summary>
    /// NetCmd的自定义枚举值定义，index不应有重复
    /// </summary>
    public enum eNetCmd_Shared
    {
        /// <summary>
        /// Requests and replies come in pairs where the reply is the request value plus one, for
        /// example Login 48 and Login_reply 49.
        /// </summary>
        SendLogToServer = 30, // 向服务器注册LOG
        SendLogToClient = 31, // 向客户端发送LOG指令
        RequestBindPlatform = 36, // 请求绑定平台帐号
        RequestBindPlatform_reply = 37, // 绑定平台帐号的返回
        QuickLogin = 38, // QuickLogin
        QuickLogin_reply = 39, // QuickLoginReply
        /// <summary>
        /// RequestHashedAccountId at 40 and RequestHashedAccountIdBySns at 41 both share the single
        /// reply at 42, so 41 is not a reply code.
        /// </summary>
        RequestHashedAccountId = 40, // 请求HashedAccountId
        RequestHashedAccountIdBySns = 41, // 通过SNS请求HashedAccountId
        RequestHashedAccountId_reply = 42, // 返回
        LoginByHashedAccountId = 44, // 通过HashedAccountId登录
        SimulateToken = 46, // 模拟传统的传入帐号形式的token登录
        SimulateToken_reply = 47, // 模拟传统的传入帐号形式的token登录的返回
        Login = 48, // 登录
        Login_reply = 49, // 登录的返回
        BatchCommand = 50, // 批量命令
        BatchCommand_reply = 51, // 批量命令的返回
        VerifyDesignVersion = 52, // 校验设计版本
        VerifyDesignVersion_reply= 53, // 校验设计版本的返回
        GmInstruction = 54, // GM Instruction
        GmInstruction_reply = 55, // GM Instruction reply
        /// <summary>
        /// ServiceError_reply has no matching request value.
        /// </summary>
        ServiceError_reply = 56, // Service Error Reply
        GetGoodsList = 57, //取得商品列表
        GetGoodsList_reply = 58, //取得商品列表response
        BillingAction = 59, // 充值接口
        BillingAction_reply = 60, // 充值response
        EnterRedeemCode = 61, // 兑换码
        EnterRedeemCode_reply = 62, // 兑换码reply

        GetWebviewUjToken = 63,//获取UjToken
        GetWebviewUjToken_reply = 64,//获取UjToken  reply


        /// <summary>
        /// Total is 100, above every command value; new commands must stay below it and must not
        /// reuse a value.
        /// </summary>
        Total = 100
    }
}
