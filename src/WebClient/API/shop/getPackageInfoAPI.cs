/*
 * Entry point for the package info lookup. It packs session_id and package_id into a
 * getPackageInfoRequest, starts a getPackageInfo job, and forwards the job's three outcomes to the
 * inherited Success, Failure and TimeOut.
 */
using UnityEngine;
using MiniJSON;
using WebClient.Struct;

namespace WebClient.API.shop
{
    public class getPackageInfoAPI : AppAPIRequest<getPackageInfoResponse>
    {
        public void Request(string session_id,int package_id)
        {
            Request<getPackageInfo>(new getPackageInfo(new getPackageInfoRequest(session_id,package_id),
			(getPackageInfoResponse res, ErrorClass error) => {
				Success(res, error);
			},
			job => {
				Failure(job);
			},
			job => {
				TimeOut(job);
			}
			));
        }
    }
}
