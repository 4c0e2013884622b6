using UnityEngine;

namespace EldaTor
{
    public enum eSubjectKind_Shared
    {
        /// <summary>
        /// These values start at 1, so 0 is not a defined member.
        /// </summary>
        SimulateToken_gotLoginToken = 1, // 模拟token的登录获得了login token
        OnLoginReply = 2, // 登录
        OnBatchCommandReply = 3, // 批量命令
        ServiceError_code = 4, // 服务器错误
        RequestHashedAccountIdReply = 5, // 获取hashedAccountId
        RequestBindPlatformReply = 6, // 绑定平台帐号
        GetGoodsInfoReply = 7, // 获取商品信息
        BillingActionReply = 8, // 充值相应
        EnterRedeemCodeReply = 9, // 输入兑换码相应
        /// <summary>
        /// Total is 100, so new subject kinds should be numbered below it.
        /// </summary>
        Total = 100
    }
}
