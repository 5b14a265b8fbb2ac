CREATE PROCEDURE LanroVoConsumeForecast
    @LastCode nvarchar(8),
    @WhsList nvarchar(4000),
    @DaysBefore int,
    @DaysAfter int
AS
-- A forecast is consumed by the sales order demand of its item and warehouse due from
-- @DaysBefore days before to @DaysAfter days after the forecast date: the consumed quantity, at
-- most the forecast, goes to U_FCQ and the forecast demand keeps the rest.
UPDATE [@LBSIPEGD]
SET U_FCQ = min(U_DemActQty, IFNULL((SELECT SUM(SO.U_DemQtyReq) FROM [@LBSIPEGD] SO
        WHERE SO.U_DemType = 'SO' AND SO.U_ItemCode = [@LBSIPEGD].U_ItemCode
          AND SO.U_DemWhsCode = [@LBSIPEGD].U_DemWhsCode
          AND julianday(SO.U_DemDate) BETWEEN julianday([@LBSIPEGD].U_DemDate) - @DaysBefore
                                          AND julianday([@LBSIPEGD].U_DemDate) + @DaysAfter), 0))
WHERE U_DemType = 'FCST' AND instr('|' || @WhsList || '|', '|' || U_DemWhsCode || '|') > 0;
UPDATE [@LBSIPEGD]
SET U_DemQtyReq = U_DemActQty - U_FCQ
WHERE U_DemType = 'FCST' AND instr('|' || @WhsList || '|', '|' || U_DemWhsCode || '|') > 0;
