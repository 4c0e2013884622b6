/*
 * Lists the failure kinds the network module reports. No values are given, so they count up from
 * NULL at 0 to NO_NETWORK at 8.
 */
namespace EldaTor
{
    public enum NetErrorType
    {
        NULL,                           // 表示net模块收到的返回存在问题
        ON_NET_REPLY_ERROR,             // net模块返回的结果异常
        UNKNOWN_CMD,                    // net模块收到一个未知的请求
        UNKNOWN_REPLY,                  // net模块收到一个对方无法识别的返回
        CONNECT_FAIL,                   // net模块连接失败
        CONNECT_FAIL_HOST,              // net模块连接host的时候失败
        CONNECT_FAIL_404,               // net模块连接host的时候出现404错误，表示网站不存在
        TIME_OUT,                       // net模块超时
        NO_NETWORK                      // net模块发现当前连接状态错误
    }
}
